/*
 * Code-behind of the barcode validation page; the constructor only loads the layout compiled from
 * its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class BarcodeValidationPage : ContentPageBase
    {
        public BarcodeValidationPage()
        {
            InitializeComponent();
        }
    }
}
