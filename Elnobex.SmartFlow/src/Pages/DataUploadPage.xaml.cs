/*
 * Code-behind for a XAML page whose constructor only builds the UI declared in markup.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataUploadPage : ContentPageBase
    {
        public DataUploadPage ()
        {
            // Named XAML elements stay unset until this call creates them.
            InitializeComponent ();
        }
    }
}
