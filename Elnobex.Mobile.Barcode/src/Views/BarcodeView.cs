/*
 * Xamarin.Forms control that stacks an Entry and a Label, both driven by the view's own bindable
 * properties. The Entry binds two-way to Text and one-way to Placeholder, and it shows when
 * ShowEntry is true. The Label shows when ShowEntry is false, through a private converter that
 * flips the boolean, so only one of the two is visible at a time. The Label's text is not bound;
 * UpdateLabel sets it whenever Text or Placeholder changes.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Barcode.Views
{
    /// <summary>
    /// Barcode input. With ShowEntry the barcode can be typed (or keyed in by a keyboard-wedge
    /// scanner) and completing the entry runs OnScannedCommand with its text; without it the view
    /// only shows the barcode, or the placeholder while there is none.
    /// </summary>
    public class BarcodeView : ContentView
    {
        /// <summary>
        /// Two-way by default so that typing in the Entry flows back to a bound view-model
        /// property; the change callback refreshes the Label.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(BarcodeView), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((BarcodeView)bindable).UpdateLabel());

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            nameof(Placeholder), typeof(string), typeof(BarcodeView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((BarcodeView)bindable).UpdateLabel());

        /// <summary>
        /// Defaults to true, so the Entry shows unless a page turns it off.
        /// </summary>
        public static readonly BindableProperty ShowEntryProperty = BindableProperty.Create(
            nameof(ShowEntry), typeof(bool), typeof(BarcodeView), true);

        public static readonly BindableProperty OnScannedCommandProperty = BindableProperty.Create(
            nameof(OnScannedCommand), typeof(ICommand), typeof(BarcodeView));

        private readonly Label _label;

        public BarcodeView()
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            entry.SetBinding(IsVisibleProperty, new Binding(nameof(ShowEntry), source: this));
            // Completed fires when the user finishes the entry, for instance with the return key;
            // the Entry's current text goes to OnScanned.
            entry.Completed += (sender, args) => OnScanned(entry.Text);

            _label = new Label();
            // IsVisible here must be the opposite of ShowEntry, hence the converter.
            _label.SetBinding(IsVisibleProperty, new Binding(nameof(ShowEntry), source: this, converter: new NegateConverter()));

            Content = new StackLayout { Children = { entry, _label } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public bool ShowEntry
        {
            get => (bool)GetValue(ShowEntryProperty);
            set => SetValue(ShowEntryProperty, value);
        }

        public ICommand OnScannedCommand
        {
            get => (ICommand)GetValue(OnScannedCommandProperty);
            set => SetValue(OnScannedCommandProperty, value);
        }

        private void OnScanned(string barcode)
        {
            // Empty or whitespace-only input is ignored, so completing an empty entry runs
            // nothing.
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return;
            }

            // The command is optional; with none bound, or when CanExecute refuses this barcode,
            // the input is dropped.
            if (OnScannedCommand?.CanExecute(barcode) == true)
            {
                OnScannedCommand.Execute(barcode);
            }
        }

        private void UpdateLabel()
        {
            // Example: Text null or "" shows the Placeholder, and Text "ABC" shows "ABC". The
            // Label stays empty until Text or Placeholder is first changed.
            _label.Text = string.IsNullOrEmpty(Text) ? Placeholder : Text;
        }

        private class NegateConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return !(bool)value;
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Also negates, so a two-way binding would round-trip the value.
                return !(bool)value;
            }
        }
    }
}
