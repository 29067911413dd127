/*
 * Resource dictionary linked to Themes\BradetoTheme.xaml; its empty constructor loads nothing from
 * that file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Ui.Themes
{
    [XamlFilePath("Themes\\BradetoTheme.xaml")]
    public partial class BradetoTheme : ResourceDictionary
    {
        public BradetoTheme()
        {
        }
    }
}
