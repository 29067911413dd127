using Xamarin.Forms;

namespace Elnobex.Mobile.Core.UI
{
    /// <summary>
    /// The button used on the app's pages and button panels.
    /// </summary>
    public class EnhancedButton : Button
    {
    }
}
