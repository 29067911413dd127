/*
 * Base for objects that raise PropertyChanged whenever SetProperty changes a backing field.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Elnobex.Mobile.Core
{
	public abstract class ObservableBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Returns false without raising anything when Equals finds no change, unless setIfSame.
		/// </summary>
		protected bool SetProperty<T>(ref T storage, T value, bool setIfSame = false, [CallerMemberName] string propertyName = null)
		{
			if (!setIfSame && Equals(storage, value))
				return false;

			storage = value;
			OnPropertyChanged(propertyName);
			return true;
		}
	}
}
