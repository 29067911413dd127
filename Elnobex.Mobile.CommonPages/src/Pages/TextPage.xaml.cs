/*
 * Content page with compiled XAML whose button click handler writes a debug log entry naming the
 * clicked button's text and binding context.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [ExcludeFromCodeCoverage, XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextPage : ContentPageBase
    {
        public TextPage()
        {
            InitializeComponent();
        }

        private void EnhancedButton_Clicked(object sender, System.EventArgs e)
        {
            // The cast throws if the handler is wired to anything other than a Button.
            var button = (Button)sender;
            // The logger is resolved on every click; a null text or binding context is logged as
            // an empty string.
            IoC.ServiceLocator.Resolve<ILogger>().LogMessage(LogLevel.Debug, $"Button Clicked: Text - {button.Text ?? ""}, ViewModel - {button.BindingContext ?? ""}");
        }
    }
}
