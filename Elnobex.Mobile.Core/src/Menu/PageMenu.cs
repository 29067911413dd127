/*
 * Shows named menu items as an action sheet on the page on top of the application's navigation
 * page, then runs the command of the item whose name was picked. Callers fill MenuTitle,
 * CancelButtonText and MenuItems before calling OpenMenuAsync.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Core.Menu
{
    public class PageMenu
    {
        private readonly ILogger _logger;
        private readonly IApplication _application;

        public string MenuTitle { get; set; }
        public string CancelButtonText { get; set; }
        public List<MenuItem> MenuItems { get; set; }

        public PageMenu(ILogger logger, IApplication application)
        {
            _logger = logger;
            _application = application;
        }

        public async Task OpenMenuAsync()
        {
            // A null or empty MenuItems shows nothing.
            if (MenuItems?.Any() == true)
            {
                _logger.LogMessage(LogLevel.Debug, $"{nameof(OpenMenuAsync)}()");
                var menuItemLabels = MenuItems.Select(x => x.Name).ToArray();
                var selectedMenuItemLabel = await GetCurrentPage().DisplayActionSheet(MenuTitle, CancelButtonText, null, menuItemLabels);

                if (selectedMenuItemLabel != null)
                {
                    _logger.LogMessage(LogLevel.Debug, $"{nameof(OpenMenuAsync)}(): Selected menu item: {selectedMenuItemLabel}");
                    // Matching is by exact name. Two items sharing a name make SingleOrDefault
                    // throw, and a missing item or a null command is skipped.
                    MenuItems.SingleOrDefault(x => x.Name.Equals(selectedMenuItemLabel))?.OnClickCommand?.Execute(null);
                }
            }
        }

        private IPage GetCurrentPage()
        {
            return _application.NavigationPage.CurrentPage;
        }
    }
}
