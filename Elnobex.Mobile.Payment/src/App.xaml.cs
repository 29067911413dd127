/*
 * Sets up the payment app: it copies the default theme into the application resources, registers
 * the module's strings, loads the XAML, then shows an empty navigation page as the main page. The
 * strings are registered before the XAML is loaded.
 */
using Elnobex.Mobile.Ui.Themes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment
{
    [ExcludeFromCodeCoverage]
    public partial class App : Application
    {
        public App()
        {
            ApplyDefaultTheme();
            ProcessBootstrapper();
            InitializeComponent();
            // The payment flow fills the navigation page once it has read the payment model.
            MainPage = new NavigationPage();
        }

        private void ApplyDefaultTheme()
        {
            var theme = new DefaultTheme();
            foreach (var key in theme.Keys)
            {
                // Keys already in Resources are skipped, so an existing entry keeps its value and
                // Add never meets a duplicate key.
                if (!Resources.Keys.Contains(key))
                {
                    Resources.Add(key, theme[key]);
                }
            }
        }

        private void ProcessBootstrapper()
        {
            new PaymentModuleBootstrapper().RegisterStringResources();
        }
    }
}
