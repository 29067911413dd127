/*
 * Maps view-model types to page types and template ids to ContentView types; GetPage returns a
 * Page for a view model, optionally shaped by a PageDefinition.
 */
using Elnobex.Mobile.Core.Templates;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core
{
    public interface IPageFactory
    {
        void RegisterView<TVm, TV>() where TVm : ViewModelBase where TV : Page;
        void RegisterTemplate<T>(string templateId) where T : ContentView;
        Page GetPage<T>(T viewModel) where T : ViewModelBase;
        Page GetPage<T>(T viewModel, PageDefinition pageDefinition) where T : ViewModelBase;
    }
}
