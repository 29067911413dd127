/*
 * Sets up the Xamarin.Forms application and handles its lifecycle. The constructor first merges
 * the default theme into the application resources and registers the printing module's string
 * resources. It then loads the XAML, sets an empty navigation page as the main page, and resolves
 * the logger from the service locator. Start, sleep and resume each write a log event, and sleep
 * also stops any Bluetooth scan that is still running.
 */
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Printing.Services;
using Elnobex.Mobile.Ui.Themes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing
{
    [ExcludeFromCodeCoverage]
    public partial class App : Application
    {
        private readonly ILogger _logger;

        public App()
        {
            ApplyDefaultTheme();
            ProcessBootstrapper();
            InitializeComponent();
            MainPage = new NavigationPage();
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        private void ApplyDefaultTheme()
        {
            var theme = new DefaultTheme();
            foreach (var key in theme.Keys)
            {
                // Existing keys are skipped, so a resource that is already present keeps its value
                // and Add is never called with a duplicate key.
                if (!Resources.Keys.Contains(key))
                {
                    Resources.Add(key, theme[key]);
                }
            }
        }

        private void ProcessBootstrapper()
        {
            new PrintingModuleBootstrapper().RegisterStringResources();
        }

        protected override void OnStart()
        {
            _logger.LogEvent("App Started.");
        }

        protected override void OnSleep()
        {
            _logger.LogEvent("App Stopped.");
            // The Bluetooth service is resolved at each sleep rather than held in a field, and
            // StopScan is called only while a scan is active.
            var bluetoothService = IoC.ServiceLocator.Resolve<IBluetoothService>();
            if (bluetoothService.IsScanning)
            {
                bluetoothService.StopScan();
            }
        }

        protected override void OnResume()
        {
            _logger.LogEvent("App Resumed.");
        }
    }
}
