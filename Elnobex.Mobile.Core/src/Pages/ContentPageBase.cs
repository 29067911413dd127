/*
 * Base for the app's content pages that connects page events to a bound ViewModelBase. Appearing,
 * disappearing, back presses and orientation changes are forwarded to the view model when the
 * binding context is one. OnSizeAllocated keeps the last size and orientation so orientation
 * callbacks fire only on a real switch. Each binding-context change rebuilds the menu toolbar item
 * from the view model's Menu.
 */
using System;
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.Core.Utils;
using Elnobex.Mobile.IocContainer;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Pages
{
    public class ContentPageBase : ContentPage
    {
        private double _width;
        private double _height;
        private Orientation _orientation;
        private ToolbarItem _menuToolbarItem;

        /// <summary>
        /// This is null when the binding context is not a ViewModelBase, which is why every forward
        /// below uses ?.
        /// </summary>
        protected ViewModelBase ViewModel => BindingContext as ViewModelBase;

        protected ContentPageBase()
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Repeated callbacks reporting the same size stop here, before any orientation work.
            if (_width.IsApproximatelyEqual(width) && _height.IsApproximatelyEqual(height))
            {
                return;
            }

            _width = width;
            _height = height;

            // Square sizes count as portrait. For example, 400x800 and 800x800 both give Portrait
            // and 800x400 gives Landscape, and only a switch between them raises
            // OnOrientationChanged.
            var newOrientation = width > height ? Orientation.Landscape : Orientation.Portrait;

            if (newOrientation != _orientation)
            {
                _orientation = newOrientation;
                OnOrientationChanged(_orientation);
            }
        }

        protected virtual void OnOrientationChanged(Orientation newOrientation)
        {
            ViewModel?.OnOrientationChanged(newOrientation);
        }

        /// <summary>
        /// This gets called by page services when popping a page to ensure that page is no longer held onto
        /// </summary>
        public virtual void CleanUp()
        {
            // Trigger an unbind on the page. This will call the logic within all the view models and views
            // which should trigger objects to be cleaned up, e.g. realm observables being closed out
            BindingContext = null;
            Content = null;

            // Force garbage collection
            GC.Collect();
        }

        public void SetOrientation(Orientation orientation)
        {
            // The service is resolved on every call. Any value other than Portrait or Landscape
            // falls through to SetLandscapeOrPortrait.
            var orientationService = IoC.ServiceLocator.Resolve<IOrientationService>();
            switch (orientation)
            {
                case Orientation.Portrait:
                    orientationService.SetPortrait();
                    break;
                case Orientation.Landscape:
                    orientationService.SetLandscape();
                    break;
                default:
                    orientationService.SetLandscapeOrPortrait();
                    break;
            }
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
            // The view model decides whether the back press is consumed. Without a view model the
            // platform's default handling applies.
            return ViewModel?.OnBackButtonPressed() ?? base.OnBackButtonPressed();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A new binding context may bring a different Menu or none, so the toolbar button is
            // rebuilt each time.
            UpdateMenuButtonIfRequired();
        }

        protected void UpdateMenuButtonIfRequired()
        {
            // The previous item is removed first so repeated context changes never stack several
            // menu buttons. A context without a Menu therefore ends with no button.
            if (_menuToolbarItem != null)
            {
                ToolbarItems.Remove(_menuToolbarItem);
            }

            if (ViewModel?.Menu == null)
            {
                return;
            }

            // The command reads ViewModel when tapped, so it opens the menu of whatever context is
            // bound at that moment.
            _menuToolbarItem = PageMenuUtils.CreateDefaultMenuToolbarItem(new Command(async () => await ViewModel.Menu.OpenMenuAsync()));
            ToolbarItems.Add(_menuToolbarItem);
        }
    }
}
