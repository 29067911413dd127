/*
 * Resource dictionary linked to Themes\TorronixTheme.xaml; its empty constructor loads nothing
 * from that file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Ui.Themes
{
    [XamlFilePath("Themes\\TorronixTheme.xaml")]
    public partial class TorronixTheme : ResourceDictionary
    {
        public TorronixTheme()
        {
        }
    }
}
