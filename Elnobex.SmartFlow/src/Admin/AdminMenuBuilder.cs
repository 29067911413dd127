/*
 * Builds the admin action menu, new on each call. Each item, when tapped, resolves its view model
 * from the service locator and pushes the page that the page factory makes for it. Nothing is
 * resolved until an item is chosen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.ViewModels;
using Xamarin.Forms;
using MenuItem = Elnobex.Mobile.Core.Menu.MenuItem;

namespace Elnobex.SmartFlow.Admin
{
    /// <summary>
    /// The admin tools: systems, copying the log files, the message queue, the simulated tacho and
    /// the app information.
    /// </summary>
    public class AdminMenuBuilder : IAdminMenuBuilder
    {
        /// <summary>
        /// Passed by name to CopyFilesViewModel as its fileName and fileSearchPattern arguments.
        /// The pattern matches names such as Log.txt or Log1.txt.
        /// </summary>
        private const string LogFileName = "Logs";
        private const string LogFileSearchPattern = "Log*.txt";

        private readonly ISmartflowApp _app;
        private readonly IPageFactory _pageFactory;
        private readonly INavigationService _navigationService;
        private readonly ILogger _logger;

        public AdminMenuBuilder(ISmartflowApp app, IPageFactory pageFactory, INavigationService navigationService, ILogger logger)
        {
            _app = app;
            _pageFactory = pageFactory;
            _navigationService = navigationService;
            _logger = logger;
        }

        public PageMenu BuildAdminMenu()
        {
            // The cancel button text is set only on iOS; on other platforms it stays null.
            return new PageMenu(_logger, _app)
            {
                MenuTitle = Strings.AdminMenu,
                CancelButtonText = Device.RuntimePlatform == Device.iOS ? Strings.Cancel : null,
                MenuItems = new List<MenuItem>
                {
                    new MenuItem(Strings.Systems, new Command(async () =>
                    {
                        var viewModel = IoC.ServiceLocator.Resolve<SelectSystemViewModel>();
                        // Set before PushAsync, so the flag is already on the view model when its
                        // page is created.
                        viewModel.IsLaunchedFromAdminMenu = true;
                        await PushAsync(viewModel);
                    })),
                    new MenuItem(Strings.CopyLogFiles, new Command(async () =>
                        await PushAsync((ViewModelBase)IoC.ServiceLocator.Resolve(typeof(CopyFilesViewModel), "fileName", LogFileName, "fileSearchPattern", LogFileSearchPattern)))),
                    new MenuItem(Strings.ManageQueue, new Command(async () =>
                        await PushAsync(IoC.ServiceLocator.Resolve<ManageMessageQueueViewModel>()))),
                    new MenuItem(Strings.SimulateDigiTacho, new Command(async () =>
                        await PushAsync(IoC.ServiceLocator.Resolve<SimulateDigiTachoViewModel>()))),
                    new MenuItem(Strings.AppInfo, new Command(async () =>
                        await PushAsync(IoC.ServiceLocator.Resolve<AppInfoPageViewModel>())))
                }
            };
        }

        private async Task PushAsync(ViewModelBase viewModel)
        {
            // Every item ends here: the factory makes the page for the view model, and navigation
            // pushes it.
            await _navigationService.Push(_pageFactory.GetPage(viewModel));
        }
    }
}
