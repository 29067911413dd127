/*
 * Replaces the page's visible layout on each orientation change: when the binding context can pick
 * orientation views, the ParentLayout stack's children are swapped for the view it returns, then
 * the base handler runs.
 */
using Elnobex.Mobile.CommonPages.Views;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics.CodeAnalysis;
namespace Elnobex.Mobile.CommonPages.Pages
{ [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionViewPage : ContentPageBase
    {
        public CollectionViewPage()
        {
            InitializeComponent();
        }

        protected override void OnOrientationChanged(Orientation newOrientation)
        {
            if (BindingContext is IOrientationViewSelector orientationViewSelector)
            {
                var orientationView = orientationViewSelector.GetView(newOrientation, typeof(ListPageLandscapeView), typeof(ListPagePortraitView));
                // A missing ParentLayout leaves null here, so Clear throws; a non-StackLayout
                // element fails the cast.
                var parentLayout = (StackLayout) Content.FindByName("ParentLayout");
                // Clearing first leaves only the newly selected view in the stack.
                parentLayout.Children.Clear();
                parentLayout.Children.Add(orientationView);
            }

            base.OnOrientationChanged(newOrientation);
        }
    }
}
