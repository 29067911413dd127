/*
 * Code-behind for a XAML page built on ContentPageBase; it only loads its markup when constructed.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.UI;
using Elnobex.Mobile.CommonPages.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigureVehiclePage : ContentPageBase
    {
        #region Constructor
        public ConfigureVehiclePage()
        {
            // Named elements declared in the XAML stay null until this runs.
            InitializeComponent();
        }
        #endregion
    }

}
