/*
 * Fills this resource dictionary at runtime by parsing the XAML tied to the DefaultTheme type.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Ui.Themes
{
    public partial class DefaultTheme : ResourceDictionary
    {
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(DefaultTheme));
        }
    }
}
