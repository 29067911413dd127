/*
 * Code-behind for a XAML page whose carousel selection events copy the carousel's current position
 * into the bound image-capture view model and then have that view model update its carousel
 * properties.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Pages;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageCapturePage : ContentPageBase
    {
        public ImageCapturePage()
        {
            InitializeComponent();
        }

        private void OnPositionSelected(object sender, PositionSelectedEventArgs e)
        {            
            var viewModel = BindingContext as ImageCaptureViewModel;
            // A binding context that is null or of another type makes the handler do nothing.
            if (viewModel == null)
            {
                return;
            }
          
            // The position is read from the carousel control itself rather than from the event
            // arguments, and it is stored before the property update is called.
            viewModel.CarouselCurrentSelectedImageNumber = carousel.Position;
            viewModel.SetCarouselViewProperties();
        }
    }
}
