using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Change notification for the payment pages. Completed is the result a page returns when it
    /// is shown as a modal with a result.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool Completed { get; set; }

        public virtual void Init()
        {
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
