/*
 * Code-behind for a XAML page built on ContentPageBase; it only loads its compiled layout.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Admin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageMessageQueuePage : ContentPageBase
    {
        public ManageMessageQueuePage()
        {
            // Builds the XAML-defined elements, so named elements stay null until this call runs.
            InitializeComponent();
        }
    }
} 
