/*
 * A content view built from compiled XAML; unlike the other templates here, its layout key is
 * internal to the assembly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditorView : ContentView
    {
        internal const string LayoutId = "EditorView";

        public EditorView()
        {
            InitializeComponent();
        }
    }
}
