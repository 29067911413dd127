using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.VehiclePlatform;
using Elnobex.SmartFlow.Workflows;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// View model that supports the JourneyListPage
    /// </summary>
    public class JourneyListViewModel : CollectionViewModel
    {
        /// <summary>
        /// All SmartFlow apps contain core functionality such as session data and commands 
        /// </summary>
        private readonly ISmartflowApp _app;

        /// <summary>
        /// Current workflow step indicating which page we are on
        /// </summary>
        private readonly Step _step;

        /// <summary>
        /// Interface to control relationships between platform, camera, workforce and server devices
        /// </summary>
        private readonly IVehiclePlatformController _vehiclePlatformController;

        /// <summary>
        /// Implementation of logic to perform a login and logoff
        /// </summary>
        private readonly ITmcLoginLogic _tmcLoginLogic;

        /// <summary>
        /// Implementation of logic to perform a login and logoff
        /// </summary>
        private readonly ITmcLogoffLogic _tmcLogoffLogic;

        /// <summary>
        /// Micro service login flow data
        /// </summary>
        private readonly LoginFlowData _loginFlowData;

        /// <summary>
        /// Interface to control relationships between platform and driver card for the TMC
        /// </summary>
        private DriverCard _insertedDriverCard;

        /// <summary>
        /// Indicates whether the journey list should be refreshed
        /// </summary>
        private bool _shouldRefreshJourneyList;

        /// <summary>
        /// Indicate that journeys can be selected or not
        /// </summary>
        private bool _canSelectJourney;

        /// <summary>
        /// The command to execute when a journey has been selected
        /// </summary>
        public ICommand TriggerOnJourneySelectedCommand { get; }

        /// <summary>
        /// The command to execute when a driver wants to log off
        /// </summary>
        public ICommand LogoffCommand { get; }

        /// <summary>
        /// Initializes a new instance of the JourneyListViewModel class
        /// </summary>
        public JourneyListViewModel(Step step, ViewModelParameter parms, ISmartflowApp app,
            IVehiclePlatformController vehiclePlatformController, ITmcLoginLogic tmcLoginLogic,
            ITmcLogoffLogic tmcLogoffLogic) : base(step, parms)
        {
            _app = app;
            _step = step;

            // Subscribed here before the fields below are set; OnAppearing replaces this
            // subscription, so while the page shows the handler is attached once.
            vehiclePlatformController.DriverCardChanged += VehiclePlatformController_DriverCardChanged;
            // Picks up a card already inserted before this page was built, so removing it later
            // triggers navigation.
            HandleDriverCardChange(vehiclePlatformController.DriverCards);

            _vehiclePlatformController = vehiclePlatformController;
            _tmcLoginLogic = tmcLoginLogic;
            _tmcLogoffLogic = tmcLogoffLogic;

            // The same LoginFlowData backs both the bound list and the CanSelectJourney checks.
            DataSource = _app.TmcUserSession.LoginFlowData;
            _loginFlowData = _app.TmcUserSession.LoginFlowData;

            TriggerOnJourneySelectedCommand = new Command<Journey>(async journey => await OnJourneySelectedCommand(journey));
            LogoffCommand = new Command(async () => await OnLogoff());

            // Indicate that the journey list is new and that it should be refreshed
            _shouldRefreshJourneyList = true;
        }

        /// <summary>
        /// Indicates whether journeys can be selected
        /// </summary>
        public bool CanSelectJourney
        {
            get
            {
                return _canSelectJourney;
            }
            set
            {
                SetProperty(ref _canSelectJourney, value);
            }
        }

        /// <summary>
        /// Actions to perform when a journey is selected by the driver
        /// </summary>
        /// <param name="journey"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task OnJourneySelectedCommand(Journey journey)
        {
            IsBusy = true;
            // Blocks further taps so one journey cannot be sent twice while logon is running.
            CanSelectJourney = false;

            if (await _tmcLoginLogic.LogonToUnplannedJourneyAsync(journey))
            {
                var workflow = new WorkflowBuilder().BuildFlow();
                // Only a successful logon swaps in the delivery workflow; on failure the list
                // stays.
                _app.SetWorkflow(workflow, true);
            }

            // Not awaited; IsBusy is cleared on the UI thread, and the OnPropertyChanged handler
            // then recomputes CanSelectJourney.
            Device.InvokeOnMainThreadAsync(() => IsBusy = false);
        }

        /// <summary>
        /// Log off the current driver
        /// </summary>
        /// <returns>An awaitable task</returns>
        private async System.Threading.Tasks.Task OnLogoff()
        {
            IsBusy = true;
            // IsBusy is never reset here.
            await _tmcLogoffLogic.DriverLogoffAsync();
        }

        /// <summary>
        /// Method used by an event, when a driver card changed on the platform controller.
        /// If there is a driver card, get the first driver card in the event arguments list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VehiclePlatformController_DriverCardChanged(object sender, EventArgs e)
        {
            // Events that are not card events, or carry a null list, are ignored.
            if (!(e is DriverCardChangedEventArgs driverCardChangedEventArgs) ||
                driverCardChangedEventArgs.DriverCards == null) return;

            HandleDriverCardChange(driverCardChangedEventArgs.DriverCards);
        }

        /// <summary>
        /// Handle when a driver card has changed on the platform controller
        /// </summary>
        /// <param name="driverCards">
        /// List of driver cards
        /// </param>
        private void HandleDriverCardChange(List<DriverCard> driverCards)
        {
            // If there is no driver cards we can skip as there are no changes
            if (driverCards == null) return;

            // If there is a driver card already then check if we need to navigate
            if (_insertedDriverCard != null)
            {
                // Check if the driver has removed their card
                if (driverCards.Exists(x => x.CardId != null && x.CardId.Equals(_insertedDriverCard.CardId))) return;

                // Reset the driver card
                _insertedDriverCard = null;

                // Start navigating to the selected journey
                IsBusy = true;
                // Both flags are set before the queued work runs so the list shows busy at once.
                IsRefreshing = true;

                // Go back to the login flow
                Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Completing the step moves back to login; the refresh flag is set afterwards
                    // so the next OnAppearing fetches journeys.
                    await _step.CompleteStep();

                    // Since a driver card has been inserted indicate that the journey list should be refreshed once the page has been navigated too
                    _shouldRefreshJourneyList = true;
                    
                    IsBusy = false;
                    IsRefreshing = false;
                });

                return;
            }

            // Get the first driver card that has a card
            var driverCard = driverCards
                .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.CardId));

            // Only cards with a non-blank id are remembered; slots without a card are skipped.
            if (driverCard != null)
            {
                // Store away the driver card
                _insertedDriverCard = driverCard;
            }
        }

        /// <summary>
        /// Changes the CanSelectJourneys property when the login flow data changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Recomputed on journey list or busy changes, since selection needs both an idle page
            // and at least one journey.
            if (e.PropertyName == nameof(_loginFlowData.AvailableJourneys) || e.PropertyName == nameof(IsBusy))
            {
                CanSelectJourney = IsNotBusy && _loginFlowData.AvailableJourneys.Count > 0;
            }
        }

        /// <inheritdoc />
        public override void OnAppearing()
        {
            _vehiclePlatformController.DriverCardChanged -= VehiclePlatformController_DriverCardChanged;
            _vehiclePlatformController.DriverCardChanged += VehiclePlatformController_DriverCardChanged;

            _loginFlowData.PropertyChanged += OnPropertyChanged;
            PropertyChanged += OnPropertyChanged;
            base.OnAppearing();

            // Returning without a pending refresh reuses the current journeys instead of fetching
            // again.
            if (!_shouldRefreshJourneyList)
            {
                CanSelectJourney = _loginFlowData.AvailableJourneys.Count > 0;
                return;
            }

            // Refresh journeys
            IsBusy = true;
            // Cleared before the fetch so a second appearance during the refresh does not start
            // another one.
            _shouldRefreshJourneyList = false;
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await _tmcLoginLogic.RefreshAvailableJourneysAsync();
                IsBusy = false;
            });
        }

        /// <inheritdoc />
        public override void OnDisappearing()
        {
            // Unsubscribes once, matching the OnAppearing subscription; the constructor's one
            // was already replaced there.
            _vehiclePlatformController.DriverCardChanged -= VehiclePlatformController_DriverCardChanged;

            _loginFlowData.PropertyChanged -= OnPropertyChanged;
            PropertyChanged -= OnPropertyChanged;
            base.OnDisappearing();
        }
    }
}
