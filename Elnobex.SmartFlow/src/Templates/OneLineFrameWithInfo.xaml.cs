/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneLineFrameWithInfo : ContentView
    {
        /// <summary>
        /// Identifier string matching the class name.
        /// </summary>
        public const string LayoutId = "OneLineFrameWithInfo";

        public OneLineFrameWithInfo()
        {
            InitializeComponent();
        }
    }
}
