using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    /// <summary>
    /// The EmptyPopupPage:
    /// - Has a header to display the page's title
    /// - Has a slot at its end to display an horizontal or vertical stack of buttons. By default it fill be by default a vertical stack of buttons, and the default ViewModel will suits this.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyPopupPage
    {
        public EmptyPopupPage()
        {
            InitializeComponent();

            // A view model takes over outside taps, so the page no longer closes on its own.
            if (ViewModel != null)
            {
                CloseWhenBackgroundIsClicked = false;
            }
        }

        /// <summary>
        /// Delegates the tap-outside decision to the view model; base handling is used only when
        /// ViewModel is null.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return ViewModel?.OnBackgroundClicked() ?? base.OnBackgroundClicked();
        }
    }
}
