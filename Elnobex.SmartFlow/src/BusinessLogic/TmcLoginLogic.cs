using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Application;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.RmqService;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Journey = Elnobex.SmartFlow.Data.SmartFlow.Journey;

namespace Elnobex.SmartFlow.BusinessLogic
{
    /// <summary>
    /// Logs the driver on: by PIN, TMC user name or driver card, and to journeys that were not
    /// planned for the device (the journeys on offer for the driver and the configured vehicle, and
    /// the logon to the one picked).
    /// </summary>
    public class TmcLoginLogic : BaseLogic, ITmcLoginLogic
    {
        private const string MaxAvailableJourneysKey = "Journey.MaxAvailableJourneys";

        private readonly ITmcClient _tmcClient;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IStatusCodeHelper _statusCodeHelper;
        private readonly IRmqServiceController _rmqServiceController;
        private readonly JourneyLogonByRouteIdLogic _journeyLogonByRouteIdLogic;
        private readonly ISmartFlowInactivityService _smartFlowInactivityService;

        public TmcLoginLogic(BaseLogicParameters parameters, ITmcClient tmcClient, IDeviceInfo deviceInfo, IStatusCodeHelper statusCodeHelper,
            IRmqServiceController rmqServiceController, JourneyLogonByRouteIdLogic journeyLogonByRouteIdLogic,
            ISmartFlowInactivityService smartFlowInactivityService) : base(parameters)
        {
            _tmcClient = tmcClient;
            _deviceInfo = deviceInfo;
            _statusCodeHelper = statusCodeHelper;
            _rmqServiceController = rmqServiceController;
            _journeyLogonByRouteIdLogic = journeyLogonByRouteIdLogic;
            _smartFlowInactivityService = smartFlowInactivityService;
        }

        /// <summary>
        /// A vehicle counts as configured once it has an id.
        /// </summary>
        public static bool IsVehicleConfigured(ISmartflowApp app)
        {
            return !string.IsNullOrWhiteSpace(app.Vehicle?.VehicleId);
        }

        /// <summary>
        /// Logs the driver on with the PIN the logon step holds and keeps the logon in the session.
        /// A refused logon shows why and leaves the driver on the step.
        /// </summary>
        public Task<bool> TriggerLogonByPinAsync(EventTriggerArgs eventTriggerArgs)
        {
            var pin = ((LoginDetails)eventTriggerArgs.Workflow.CurrentStep.DataSource).Pin;
            return LogonAsync(_journeyLogonByRouteIdLogic.TryDriverLogon(pin));
        }

        /// <summary>
        /// Logs the driver on with the TMC user name and password the logon step holds.
        /// </summary>
        public Task<bool> TriggerLogonByUsernameAsync(EventTriggerArgs eventTriggerArgs)
        {
            var details = (LoginDetails)eventTriggerArgs.Workflow.CurrentStep.DataSource;
            return LogonAsync(_journeyLogonByRouteIdLogic.TryDriverLogon(details.Username,
                (deviceId, device) => _tmcClient.PerformLogonByUsername(details.Username, details.Password, deviceId, device)));
        }

        /// <summary>
        /// Logs the driver on with the driver card inserted in the vehicle unit; the step holds its
        /// card id as the PIN.
        /// </summary>
        public async Task<bool> TriggerLogonByDriverCardAsync(EventTriggerArgs eventTriggerArgs)
        {
            var cardId = ((LoginDetails)eventTriggerArgs.Workflow.CurrentStep.DataSource).Pin;
            var loggedOn = await LogonAsync(_journeyLogonByRouteIdLogic.TryDriverLogon(cardId,
                (deviceId, device) => _tmcClient.PerformLogonByDriverCard(cardId, deviceId, device)));
            // The journey follows the card: taking it out resets the journey.
            App.TmcUserSession.LoggedOnViaDriverCard = loggedOn;
            return loggedOn;
        }

        /// <summary>
        /// The messaging service, and the inactivity service where the system has it, start once
        /// the driver is logged on.
        /// </summary>
        private async Task<bool> LogonAsync(Task<bool> logon)
        {
            if (!await logon)
            {
                return false;
            }

            if (_smartFlowInactivityService.IsInactivityServiceEnabled)
            {
                _smartFlowInactivityService.StartInactivityService(false);
            }

            _rmqServiceController.StartService();
            return true;
        }

        public async Task<bool> RefreshAvailableJourneysAsync()
        {
            try
            {
                var maxNumberOfJourneys = PreferencesWrapper.Get(MaxAvailableJourneysKey, 10, HostSystemProvider.ActiveSystemId);
                var availableJourneys = await _tmcClient.GetAvailableJourneysAsync(App.TmcUserSession.Driver?.Id, App.Vehicle?.VehicleId, maxNumberOfJourneys);

                App.TmcUserSession.LoginFlowData.AvailableJourneys = availableJourneys?.Journeys?.Select(x => new Journey(x)).ToList()
                                                                     ?? new System.Collections.Generic.List<Journey>();
                return true;
            }
            catch (Exception ex)
            {
                await ShowErrorAsync(ex);
                return false;
            }
        }

        public async Task<bool> LogonToUnplannedJourneyAsync(Journey journey)
        {
            try
            {
                var journeyLogon = new JourneyLogon
                {
                    DriverId = App.TmcUserSession.Driver?.Id,
                    TractorId = App.Vehicle?.VehicleId,
                    JourneyId = journey.JourneyId,
                    RouteId = journey.RouteId,
                    Device = new JourneyDevice { Id = _deviceInfo.DeviceId() },
                    LogonTime = DateTime.UtcNow
                };

                var response = await _tmcClient.PerformUnplannedJourneyLogon(journeyLogon);
                var loggedOnJourney = new Journey(response.Journey);

                App.TmcUserSession.Tractor = loggedOnJourney.TractorResource;
                App.TmcUserSession.Trailer = loggedOnJourney.TrailerResource;
                App.TmcUserSession.JourneyFlowData = new JourneyFlowData(loggedOnJourney);
                return true;
            }
            catch (Exception ex)
            {
                await ShowErrorAsync(ex);
                return false;
            }
        }

        private async Task ShowErrorAsync(Exception exception)
        {
            Logger.LogException(LogLevel.Error, exception);

            string message;
            switch (exception)
            {
                case UnsuccessfulResponseException unsuccessfulResponse:
                    message = unsuccessfulResponse.HttpStatusCode == HttpStatusCode.Unauthorized
                        ? Strings.Unauthorized
                        : _statusCodeHelper.GetErrorMessage(unsuccessfulResponse.ErrorCode);
                    break;
                case NoConnectionException _:
                case TaskCanceledException _:
                    message = Strings.ConnectionError;
                    break;
                default:
                    message = Strings.UnexpectedError;
                    break;
            }

            await AlertService.DisplayOKAlert(Strings.LogonFailed, message);
        }
    }
}
