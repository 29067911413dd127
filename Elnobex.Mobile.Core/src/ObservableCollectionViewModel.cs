/*
 * Generic view model that exposes a replaceable item collection and the currently selected item,
 * each raising change notification through the base SetProperty.
 */
using System.Collections.ObjectModel;
using Elnobex.Mobile.Core.Pages;

namespace Elnobex.Mobile.Core
{
    public class ObservableCollectionViewModel<T> : ViewModelBase
    {
        private ObservableCollection<T> _items;
        private T _selectedItem;

        public ObservableCollection<T> Items
        {
            get => _items;
            // Replacing the whole collection raises Items; edits inside the collection notify
            // through ObservableCollection itself.
            set => SetProperty(ref _items, value);
        }

        public T SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public ObservableCollectionViewModel(ViewModelParameter parms) : base(parms)
        {
        }
    }
}
