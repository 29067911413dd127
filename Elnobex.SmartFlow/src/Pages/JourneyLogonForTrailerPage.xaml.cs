namespace Elnobex.SmartFlow.Pages
{
    using Mobile.Core.Pages;

    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Shows the journey logon for trailer page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JourneyLogonForTrailerPage : ContentPageBase
    {
        public JourneyLogonForTrailerPage()
        {
            // Builds the XAML-declared controls; the ButtonLayout field stays null until this
            // runs.
            InitializeComponent();
        }
    }
}
