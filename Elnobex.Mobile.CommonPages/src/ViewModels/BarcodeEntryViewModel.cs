/*
 * Step view model that fills a barcode into the step's data object. The barcode comes from the
 * hardware scanner, or from typing when the step's config allows it. The scanner callback is
 * attached only while the page is on screen: OnAppearing enables it and OnDisappearing disables
 * it. Each scan is posted to the main thread before it sets Barcode, which writes through to the
 * data object and raises the change for the page.
 */
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
    /// <summary>
    /// Takes a barcode from the hardware scanner or, when allowed, typed in, into the step's
    /// BarcodeEntryPageData. The page's buttons complete the step.
    /// </summary>
    public class BarcodeEntryViewModel : StepViewModelBase
    {
        private readonly IBarcodeScanner _barcodeScanner;
        private readonly BarcodeEntryPageData _data;

        public BarcodeEntryViewModel(Step step, ViewModelParameter parms, IBarcodeScanner barcodeScanner) : base(step, parms)
        {
            _barcodeScanner = barcodeScanner;
            // Without a BarcodeEntryPageData as data source, the barcode goes into a fresh object
            // that is not stored back on the step here.
            _data = step.DataSource as BarcodeEntryPageData ?? new BarcodeEntryPageData();

            // A config of another type throws InvalidCastException here; a null config throws
            // NullReferenceException on the next line.
            var config = (BarcodeEntryPageConfig)step.Config;
            Title = step.Title;
            HeaderText = config.HeaderText;
            Placeholder = config.Placeholder;
            ManualEntryAllowed = config.ManualEntryAllowed;
        }

        public string HeaderText { get; }

        public string Placeholder { get; }

        public bool ManualEntryAllowed { get; }

        public string Barcode
        {
            get => _data.Barcode;
            set
            {
                // Writes straight into the data object, so whoever holds it sees the latest
                // barcode without a separate save.
                _data.Barcode = value;
                OnPropertyChanged(nameof(Barcode));
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // OnScanned is the scanner callback, set each time the page appears.
            _barcodeScanner.EnableScanner(OnScanned);
        }

        public override void OnDisappearing()
        {
            // Disabled before the base call, the reverse of OnAppearing's order.
            _barcodeScanner.DisableScanner();
            base.OnDisappearing();
        }

        private void OnScanned(string barcode)
        {
            // Setting a bound property must happen on the UI thread, so the scan is posted there.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Barcode = barcode);
        }

        public class BarcodeEntryPageData
        {
            public string Barcode { get; set; }
        }

        public class BarcodeEntryPageConfig : StepConfig
        {
            public BarcodeEntryPageConfig(string headerText, string placeholder, bool manualEntryAllowed)
            {
                HeaderText = headerText;
                Placeholder = placeholder;
                ManualEntryAllowed = manualEntryAllowed;
            }

            public string HeaderText { get; }

            public string Placeholder { get; }

            public bool ManualEntryAllowed { get; }
        }
    }
}
