/*
 * Shows the vehicle platform connection state as a toolbar icon on every page in the current
 * navigation stack. Start subscribes to the controller's state-change event and applies the
 * current state at once; Stop unsubscribes and removes the icons; UpdatePlatformState reapplies
 * the current state on demand. Each update removes any existing indicator from a page before
 * adding a new one, so repeated updates leave one indicator per page. Nothing is updated unless
 * the per-system "VehiclePlatform.Indicator.Enabled" preference is true.
 */
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.SmartFlow.VehiclePlatform;
using System.Linq;
using Device = Xamarin.Forms.Device;
using ImageSource = Xamarin.Forms.ImageSource;
using Page = Xamarin.Forms.Page;
using ToolbarItem = Xamarin.Forms.ToolbarItem;

namespace Elnobex.SmartFlow.Helpers
{
    public class VehiclePlatformConnectionHelper
        : IVehiclePlatformConnectionHelper
    {
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private readonly INavigationService _navigationService;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IHostSystemProvider _hostSystemProvider;

        public VehiclePlatformConnectionHelper(
            IVehiclePlatformController vehiclePlatformController, 
            INavigationService navigationService, 
            IPreferencesWrapper preferencesWrapper, 
            IHostSystemProvider hostSystemProvider)
        {
            _vehiclePlatformController = vehiclePlatformController;
            _navigationService = navigationService;
            _preferencesWrapper = preferencesWrapper;
            _hostSystemProvider = hostSystemProvider;
        }

        public void StartPlatformStateChangedEventHandling()
        {
            // Removing first keeps the handler attached only once even if Start is called
            // repeatedly; removing a handler that is not attached does nothing.
            _vehiclePlatformController.VehiclePlatformStateChanged -= VehiclePlatformStateChanged;
            _vehiclePlatformController.VehiclePlatformStateChanged += VehiclePlatformStateChanged;

            // Update now any existing pages.
            VehiclePlatformState state = _vehiclePlatformController.VehiclePlatformState;
            VehiclePlatformStateChanged(state);
        }

        public void StopPlatformStateChangedEventHandling()
        {
            _vehiclePlatformController.VehiclePlatformStateChanged -= VehiclePlatformStateChanged;
            RemoveVehiclePlatformConnectionIndicator();
        }

        public void UpdatePlatformState()
        {
            // Update now any existing pages.
            VehiclePlatformState state = _vehiclePlatformController.VehiclePlatformState;
            VehiclePlatformStateChanged(state);
        }

        private void RemoveVehiclePlatformConnectionIndicator()
        {
            foreach (Page page in _navigationService.GetCurrentStack())
            {
                ClearConnectionIndicator(page);
            }
        }

        /// <summary>
        /// Event adapter that ignores events whose args are not
        /// VehiclePlatformStateChangedEventArgs.
        /// </summary>
        private void VehiclePlatformStateChanged(object sender, System.EventArgs e)
        {
            if (e is VehiclePlatformStateChangedEventArgs args)
            {
                VehiclePlatformStateChanged(args.VehiclePlatformState);
            }
        }

        /// <summary>
        /// With the preference off, existing indicators are left as they are until Stop removes
        /// them. Any state other than Connected shows the disconnected icon.
        /// </summary>
        private void VehiclePlatformStateChanged(VehiclePlatformState vehiclePlatformState)
        {
            if (!_preferencesWrapper.Get("VehiclePlatform.Indicator.Enabled", false, _hostSystemProvider.ActiveSystemId))
            {
                return;
            }

            // Keep this in the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The stack is read inside the queued action, so it reflects the pages present
                // when the action runs, not when the event fired.
                var stack = _navigationService.GetCurrentStack();
                var connected = vehiclePlatformState == VehiclePlatformState.Connected;

                foreach (var page in stack)
                {
                    ClearConnectionIndicator(page);
                    page.ToolbarItems.Add(new VehiclePlatformConnectionIndicatorToolBarItem(connected));
                }
            });
        }

        /// <summary>
        /// The matches are copied with ToList first, because removing from ToolbarItems while
        /// enumerating it would throw.
        /// </summary>
        private static void ClearConnectionIndicator(Page page)
        {
            // Remove any existing VehicleIndicatorToolBarItem items.
            var itemsToRemove = page.ToolbarItems.Where(x => x is VehiclePlatformConnectionIndicatorToolBarItem).ToList();

            foreach (ToolbarItem itemToRemove in itemsToRemove)
            {
                page.ToolbarItems.Remove(itemToRemove);
            }
        }
    }

    /// <summary>
    /// The icon is fixed at construction, so a state change replaces the item rather than updating
    /// it.
    /// </summary>
    public class VehiclePlatformConnectionIndicatorToolBarItem : ToolbarItem
    {
        public VehiclePlatformConnectionIndicatorToolBarItem(bool connected)
        {
            Text = Strings.VehiclePlatformConnectionIndicator;
            Priority = (int)ToolbarSortOrder.Priority.Secondary;
            Order = ToolbarSortOrder.Order.Primary;
            IconImageSource = (ImageSource)(connected ? "ic_vehicleplatform_connected.png": "ic_vehicleplatform_disconnected.png");
            AutomationId = "VehiclePlatformConnectionIndicator";
        }
    }
}
