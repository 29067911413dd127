/*
 * Hosts a signature pad and, each time the page appears, hands the page's view model delegates
 * that read the pad's blank state, a PNG image and its raw strokes. The page remembers the last
 * orientation reported to it, reapplies it while visible, and returns to following the system when
 * it disappears.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.CommonPages.ViewModels;
using SignaturePad.Forms;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class SignaturePage : ContentPageBase
    {
        private Orientation _currentOrientation;

        public SignaturePage()
        {
            InitializeComponent();     

        }

        public void BindSignaturePad()
        {
            var vm = BindingContext as SignaturePageViewModel;
            // If the binding context is not a SignaturePageViewModel, nothing is wired and the
            // button text stays unchanged.
            if (vm == null)
                return;

            // The lambda reads IsBlank when the view model calls it, not when binding happens.
            vm.GetSignatureIsBlank = () => signaturePad.IsBlank;
            vm.GetSignatureByte = GetSignatureByte;
            vm.GetSignatureStrokes = GetSignatureStrokes;
            if (!string.IsNullOrWhiteSpace(vm.ButtonName))
                CompleteBtn.Text = vm.ButtonName;
        }

        private async Task<byte[]> GetSignatureByte()
        {
            var settings = new ImageConstructionSettings { ShouldCrop = false, BackgroundColor = Color.White, StrokeWidth = 1 };
            var stream = await signaturePad.GetImageStreamAsync(SignatureImageFormat.Png, settings);

            // A MemoryStream is used directly; any other stream is copied into one so ToArray
            // returns the bytes.
            var memory = stream as MemoryStream;
            if (memory == null)
            {
                memory = new MemoryStream();
                stream.CopyTo(memory);
            }
            return memory.ToArray();
        }

        private IEnumerable<IEnumerable<Point>> GetSignatureStrokes()
        {
            return signaturePad.Strokes;
        }

        protected override void OnOrientationChanged(Orientation newOrientation)
        {
            base.OnOrientationChanged(newOrientation);
            // Kept so OnAppearing can apply it again.
            _currentOrientation = newOrientation;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            BindSignaturePad();

            SetOrientation(_currentOrientation);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Restore back to self managed orientation
            SetOrientation(Orientation.FollowSystem);
        }
    }
}
