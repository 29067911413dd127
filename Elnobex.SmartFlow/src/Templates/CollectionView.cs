/*
 * A content view, excluded from code-coverage measurement, whose layout comes from compiled XAML;
 * inside this namespace its name hides Xamarin.Forms' own CollectionView.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionView : ContentView
    {
        public const string LayoutId = "CollectionView";

        public CollectionView()
        {
            InitializeComponent();
        }
    }
}
