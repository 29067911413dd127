using Xamarin.Forms;

namespace Elnobex.Mobile.Workflow.Pages
{
    /// <summary>
    /// A modal page shown while a back result is handled; no busy overlay is pushed over it.
    /// </summary>
    public class BackResultPage : ContentPage
    {
    }
}
