/*
 * A content view whose child elements are defined in compiled XAML and built when the view is
 * constructed.
 */
using Elnobex.Mobile.Core.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CenteredTextFrame : ContentView
    {
        /// <summary>
        /// Constant layout key equal to the class name.
        /// </summary>
        public const string LayoutId = "CenteredTextFrame";

        public CenteredTextFrame()
        {
            InitializeComponent();
        }
    }
}
