// Stand-in for Rg.Plugins.Popup: a page shown over the current page on the popup stack, which a
// tap on its background may close.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public event EventHandler BackgroundClicked;

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>
        /// Called by the platform (the host) when the user taps outside the popup's content.
        /// </summary>
        public void SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);

            if (OnBackgroundClicked() && PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this);
            }
        }

        /// <summary>
        /// Returns true to close the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }
    }
}
