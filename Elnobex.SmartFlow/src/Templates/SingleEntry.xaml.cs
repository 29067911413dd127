/*
 * Code-behind for a compiled XAML content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleEntry : ContentView
    {
        /// <summary>
        /// Identifier string matching the class name.
        /// </summary>
        public const string LayoutId = "SingleEntry";

        public SingleEntry()
        {
            InitializeComponent();
        }
    }
}
