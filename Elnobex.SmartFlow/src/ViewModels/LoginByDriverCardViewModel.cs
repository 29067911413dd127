/*
 * Logs a driver in either with a driver card reported by the vehicle platform or with a pin typed
 * into the page. Card events from the controller feed HandleDriverCardChange, which tracks one
 * card and copies its CardId into Pin. The login command then stores Pin in the step's data and
 * completes the step with Default when a card is in use, or with DriverPin otherwise. Card events
 * are ignored while a login runs, and they are listened to again if the login does not end logged
 * in.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.SSO;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Services;
using Elnobex.SmartFlow.VehiclePlatform;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.SmartFlow.ViewModels
{
    public class LoginByDriverCardViewModel:LoginViewModelBase
    {
        #region fileds
        private readonly ISmartflowApp _app;
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private readonly Step _step;
        private DriverCard _insertedDriverCard;
        private string _pin;
        private string _loginButtonText;
        private bool _driverCardInserted;
        #endregion

        #region Constructor
        public LoginByDriverCardViewModel(Step step, ViewModelParameter parms, ISmartflowApp app, IVehiclePlatformController vehiclePlatformController)
            : base(step, parms)
        {
            Title = Strings.AppName;

            _step = step;
            _app = app;
            _vehiclePlatformController = vehiclePlatformController;
            _vehiclePlatformController.DriverCardChanged += VehiclePlatformController_DriverCardChanged;
            _loginButtonText = Strings.Logon;

            // Cards already present when the view model is built are handled at once, without
            // waiting for a change event.
            HandleDriverCardChange(_vehiclePlatformController.DriverCards);
        }
        private void VehiclePlatformController_DriverCardChanged(object sender, EventArgs e)
        {
            // Events whose arguments are not DriverCardChangedEventArgs, or that carry no card
            // list, are ignored.
            var args = e as DriverCardChangedEventArgs;

            if (args?.DriverCards == null)
            {
                return;
            }

            HandleDriverCardChange(args.DriverCards);
        }
        /// <summary>
        /// Only one card is tracked. While one is held, the list is checked only for its removal,
        /// matched by CardId, which clears the card, the pin and the button text; other cards are
        /// not taken until a later event. Example: holding A, a list of [B] clears A, and B is
        /// taken on the next change. With none held, the first card with a non-blank CardId is
        /// taken.
        /// </summary>
        private void HandleDriverCardChange(List<DriverCard> driverCards)
        {
            if (_insertedDriverCard != null)
            {
                if (!driverCards.Exists(x => x.CardId != null && x.CardId.Equals(_insertedDriverCard.CardId)))
                {
                    _insertedDriverCard = null;
                    DriverCardInserted = false;
                    Pin = string.Empty;
                    LoginButtonText = Strings.Logon;
                }
            }
            else
            {
                var found = driverCards.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.CardId));

                if (found != null)
                {
                    _insertedDriverCard = found;
                    DriverCardInserted = true;
                    Pin = found.CardId;
                    LoginButtonText = Strings.LogonWithTacho;
                }
            }
        }

        #endregion

        #region Properties
        public string Pin
        {
            get => _pin;
            set => SetProperty(ref _pin, value);
        }

        public string LoginButtonText
        {
            get => _loginButtonText;
            set => SetProperty(ref _loginButtonText, value);
        }

        public bool DriverCardInserted
        {
            get => _driverCardInserted;
            set => SetProperty(ref _driverCardInserted, value);
        }

        #endregion

        #region Methods
        protected override async Task ExecuteLoginCommandAsync()
        {
            try
            {
                IsBusy = true;
                // Unsubscribing stops a card event from changing Pin or the button while the login
                // is in progress.
                _vehiclePlatformController.DriverCardChanged -= VehiclePlatformController_DriverCardChanged;

                var canLogon = CheckCanLogon();

                if (!canLogon)
                {
                    await AlertService.DisplayOKAlert(Strings.Logon, Strings.LogonFailed);
                    return;
                }

                var eventId = Logger.StartTimedEvent();

                _step.DataSource = new LoginDetails
                {
                    Pin = Pin
                };

                // Default is used when a card is in use and DriverPin when the pin was typed.
                await _step.CompleteStep(DriverCardInserted ? "Default" : "DriverPin");

                Logger.CompleteTimedEvent(eventId, "Processing",
                    new Dictionary<string, object> {{"Method", nameof(LoginByDriverCardViewModel) + ".ExecuteLoginCommandAsync"}});
            }
            finally
            {
                IsBusy = false;

                // If cancel has been pressed, the behaviours should be back in place so that responding to card insertion still happens
                if (!_app.IsLoggedIn)
                {
                    _vehiclePlatformController.DriverCardChanged += VehiclePlatformController_DriverCardChanged;
                }
            }
        }

        /// <summary>
        /// A login needs a non-blank Pin; when a card is inserted, this is the card's id.
        /// </summary>
        private bool CheckCanLogon()
        {
            return !string.IsNullOrWhiteSpace(Pin);
        }
        #endregion
    }
}
