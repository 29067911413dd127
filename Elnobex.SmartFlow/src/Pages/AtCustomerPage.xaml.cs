/*
 * Code-behind for a page built on the shared ContentPageBase, adding nothing beyond its XAML
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AtCustomerPage : Mobile.Core.Pages.ContentPageBase
    {
        public AtCustomerPage()
        {
            InitializeComponent();
        }
    }
}
