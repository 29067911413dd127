/*
 * Wraps a list item so the list page can track its selection, while the wrapped object stays
 * reachable through BaseObject.
 */
using Elnobex.Mobile.Core;
using Newtonsoft.Json;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
	public class ObservableListViewModel<T> : ObservableBase
	{
		public ObservableListViewModel(T baseObject)
		{
			BaseObject = baseObject;
		}

		/// <summary>
		/// Selection is view state only and is left out of JSON.
		/// </summary>
		[JsonIgnore]
		public bool Selected
		{
			get => _selected;
			set
			{
				_selected = value;
				OnPropertyChanged("Selected");
			}
		}

		public T BaseObject { get; set; }
		private bool _selected;

		/// <summary>
		/// Lets bindings re-read the wrapped object after it has been changed in place; does
		/// nothing when it is null.
		/// </summary>
		public void RefreshBaseObject()
		{
			if (BaseObject != null)
				OnPropertyChanged("BaseObject");
		}
	}
}
