/*
 * Builds the standard primary toolbar item that opens a page's menu, with the localized menu text,
 * the menu icon, the "Menu" automation id and the priority from ToolbarPriorities; tapping it runs
 * onMenuCommand.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Resources;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Menu
{
    public static class PageMenuUtils
    {
        public static ToolbarItem CreateDefaultMenuToolbarItem(ICommand onMenuCommand)
        {
            return new ToolbarItem
            {
                Text = Strings.Menu,
                Command = onMenuCommand,
                Priority = ToolbarPriorities.MenuPriority,
                Order = ToolbarItemOrder.Primary,
                IconImageSource = "menu_icon.png",
                AutomationId = "Menu"
            };
        }
    }
}
