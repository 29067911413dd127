/*
 * Base for popup pages that forwards appearing, disappearing, back presses and background taps to
 * a bound ViewModelBase. It uses the same size tracking as ContentPageBase to detect orientation
 * switches. Both ways of dismissing the popup are gated by CloseWhenBackgroundIsClicked.
 */
using Elnobex.Mobile.Core.Utils;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Pages
{
    public class PopupPageBase : Rg.Plugins.Popup.Pages.PopupPage
    {
        private double _width;
        private double _height;
        private Orientation _orientation;

        protected ViewModelBase ViewModel => BindingContext as ViewModelBase;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (_width.IsApproximatelyEqual(width) && _height.IsApproximatelyEqual(height))
            {
                return;
            }

            _width = width;
            _height = height;

            var newOrientation = width > height ? Orientation.Landscape : Orientation.Portrait;

            if (newOrientation != _orientation)
            {
                _orientation = newOrientation;
                OnOrientationChanged(_orientation);
            }
        }

        /// <summary>
        /// Does nothing here, so subclasses override it to react. Unlike ContentPageBase, the view
        /// model is not told of the change.
        /// </summary>
        protected virtual void OnOrientationChanged(Orientation newOrientation)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled. A popup that ignores background taps
            // therefore also stays open on the back button.
            if (!CloseWhenBackgroundIsClicked)
            {
                return true;
            }

            return ViewModel?.OnBackButtonPressed() ?? base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when background taps are not allowed to close
            // it.
            if (!CloseWhenBackgroundIsClicked)
            {
                return false;
            }

            return ViewModel?.OnBackgroundClicked() ?? base.OnBackgroundClicked();
        }
    }
}
