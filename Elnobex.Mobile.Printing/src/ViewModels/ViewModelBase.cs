/*
 * Gives the printing view models property change notification through SetProperty, plus a Title
 * and a busy flag with its negation for binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Elnobex.Mobile.Printing.ViewModels
{
    /// <summary>
    /// Change notification, title and busy state shared by the printing view models.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private bool _isBusy;
        private string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // IsNotBusy is computed from _isBusy, so its change has to be raised by hand, and
                // only when IsBusy actually changed.
                if (SetProperty(ref _isBusy, value))
                {
                    OnPropertyChanged(nameof(IsNotBusy));
                }
            }
        }

        public bool IsNotBusy => !_isBusy;

        /// <summary>
        /// Returns false and raises nothing when the value is unchanged.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            // The field is written before the event, so handlers that read the property see the
            // new value. The property name comes from the calling member unless one is passed.
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
