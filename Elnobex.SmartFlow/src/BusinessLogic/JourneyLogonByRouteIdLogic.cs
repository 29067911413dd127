/*
 * Logs a driver onto a journey from a scanned route id. The trigger checks the barcode, asks the
 * TMC client for the driver tag for that route and haulier, logs the driver on with it through
 * TryDriverLogon, and then logs onto the journey. Each step shows an OK alert and stops the
 * trigger on failure. TryDriverLogon fills App.TmcUserSession, and the journey logon reads the
 * driver id back from it, so the steps must run in this order. The trigger returns true only once
 * the journey is stored in the workflow and the session.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.RmqService;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using RwsLogon = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.RwsLogon;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class JourneyLogonByRouteIdLogic : BaseLogic
    {
        /// <summary>
        /// Captured once in the constructor, so this instance keeps using the system that was
        /// active when it was created.
        /// </summary>
        private readonly HostSystem _currentSystem;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IStatusCodeHelper _statusCodeHelper;
        private readonly ITmcClient _tmcClient;
        private readonly ISettingsFileReader _settingsFileReader;
        private readonly ISystems _systems;

        public JourneyLogonByRouteIdLogic(BaseLogicParameters parameters) : base(parameters)
        {
            // Each dependency is resolved from the service locator once per instance rather than
            // passed in through the parameters.
            _currentSystem = ServiceLocator.Resolve<IHostSystemProvider>().GetActiveSystem();
            _deviceInfo = ServiceLocator.Resolve<IDeviceInfo>();
            _statusCodeHelper = ServiceLocator.Resolve<IStatusCodeHelper>();
            _tmcClient = ServiceLocator.Resolve<ITmcClient>();
            _settingsFileReader = ServiceLocator.Resolve<ISettingsFileReader>();
            _systems = ServiceLocator.Resolve<ISystems>();
        }

        public async Task<bool> TriggerJourneyLogonByRouteIdAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (JourneyLogonByRouteIdFlow)eventTriggerArgs.Workflow;
            Logger.LogMessage(LogLevel.Info, "JourneyLogonByRouteIdLogic.TriggerJourneyLogonByRouteIdAsync");
            var eventId = Logger.StartTimedEvent();

            // Stays false on every early return and in every catch below, and becomes true only
            // once the journey result has been stored.
            var loggedOntoJourney = false;
            var routeId = workflow.RouteIdBarcodeData.Barcode;

            // A blank route id has already been alerted, so nothing is sent to the server.
            if (!await ValidateLogonIsPossible(workflow)) return false;

            // A null or empty tag means RequestDriverTag has already shown an alert, so the
            // trigger just stops.
            var driverPin = await RequestDriverTag(routeId, App.HaulierId.ToString());
            if (string.IsNullOrEmpty(driverPin)) return loggedOntoJourney;

            // Must succeed first: it sets App.TmcUserSession.Driver, whose Id the journey logon
            // below reads.
            if (!await TryDriverLogon(driverPin)) return loggedOntoJourney;

            try
            {
                // Tractor and trailer go out as null; the session takes its tractor and trailer
                // from the journey that comes back.
                var journeyLogon = new JourneyLogon
                {
                    Device = new JourneyDevice
                    {
                        Id = _deviceInfo.DeviceId()
                    },
                    DriverId = App.TmcUserSession.Driver.Id,
                    TractorId = null,
                    TrailerId = null,
                    RouteId = routeId,
                    LogonTime = DateTime.Now
                };

                var multiJourneyLogon = await _tmcClient.PerformJourneyLogonByRouteId(journeyLogon);

                // Only the first returned journey is used. An empty or null list throws here and
                // ends in the general catch, which shows UnexpectedError and returns false.
                workflow.Journey = new Journey(multiJourneyLogon.Journeys[0]);
                App.TmcUserSession.Tractor = workflow.Journey.TractorResource;
                App.TmcUserSession.Trailer = workflow.Journey.TrailerResource;
                loggedOntoJourney = true;

                // By this point loggedOntoJourney is already true, so if starting the service
                // throws, the general catch shows an alert but the method still returns true.
                ServiceLocator.Resolve<IRmqServiceController>().StartService();
                Logger.CompleteTimedEvent(eventId, "Processing",
                    new System.Collections.Generic.Dictionary<string, object>
                        {{"Method", "JourneyLogonByRouteIdLogic.TriggerJourneyLogonByRouteIdAsync"}});
            }
            catch (UnsuccessfulResponseException unSuccessException)
            {
                Logger.LogException(LogLevel.Fatal, unSuccessException);
                var unsuccessfulMessage = _statusCodeHelper.GetErrorMessage(unSuccessException.ErrorCode);

                // A 401 response replaces the message looked up from the error code with the
                // Unauthorized text, whatever that code was.
                if (unSuccessException.HttpStatusCode == HttpStatusCode.Unauthorized)
                    unsuccessfulMessage = Strings.Unauthorized;

                await AlertService.DisplayOKAlert(string.Empty, unsuccessfulMessage);
            }
            catch (TaskCanceledException taskCancelledException)
            {
                Logger.LogException(LogLevel.Fatal, taskCancelledException);
                await AlertService.DisplayOKAlert(string.Empty, Strings.ConnectionError);
            }
            catch (NoConnectionException noConnectionException)
            {
                Logger.LogException(LogLevel.Fatal, noConnectionException);
                await AlertService.DisplayOKAlert(string.Empty, Strings.ConnectionError);
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Fatal, exception);
                await AlertService.DisplayOKAlert(string.Empty, Strings.UnexpectedError);
            }

            return loggedOntoJourney;
        }

        private async Task<bool> ValidateLogonIsPossible(JourneyLogonByRouteIdFlow workflow)
        {
            // A whitespace-only barcode such as "  " counts as missing, just like null or empty.
            if (string.IsNullOrWhiteSpace(workflow.RouteIdBarcodeData.Barcode))
            {
                await AlertService.DisplayOKAlert("", Strings.EnterRouteId);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the tag, or null after an alert. It has no NoConnectionException case, so a
        /// missing connection falls to the general catch and shows UnexpectedError.
        /// </summary>
        private async Task<string> RequestDriverTag(string routeId, string haulierId)
        {
            try
            {
                var eventId = Logger.StartTimedEvent();
                var driverTag = await _tmcClient.RequestDriverTag(routeId, haulierId);
                Logger.CompleteTimedEvent(eventId, "Processing",
                    new System.Collections.Generic.Dictionary<string, object>
                        {{"Method", "JourneyLogonByRouteIdLogic.RequestDriverTag"}});

                return driverTag;
            }
            catch (UnsuccessfulResponseException unSuccessException)
            {
                Logger.LogException(LogLevel.Fatal, unSuccessException);
                var msg = _statusCodeHelper.GetErrorMessage(unSuccessException.ErrorCode);
                await AlertService.DisplayOKAlert(string.Empty, msg);
            }
            catch (TaskCanceledException taskCancelledException)
            {
                Logger.LogException(LogLevel.Fatal, taskCancelledException);
                await AlertService.DisplayOKAlert(string.Empty, Strings.ConnectionError);
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Fatal, exception);
                await AlertService.DisplayOKAlert(string.Empty, Strings.UnexpectedError);
            }

            return null;
        }

        /// <summary>
        /// Logs the driver on by PIN and stores the result in the app session. Returns false after
        /// an alert on any failure. The logon flows share it: a user name or card logon passes its
        /// own TMC call, given the device id and device, and its user name or card id as the PIN.
        /// </summary>
        public async Task<bool> TryDriverLogon(string driverPin, Func<string, UserLogonDevice, Task<RwsLogon>> logon = null)
        {
            try
            {
                var eventId = Logger.StartTimedEvent();
                var deviceId = _deviceInfo.DeviceId();
                // The PIN logon receives the App.UserIsSubcontractor value from before this call;
                // the setting file's value replaces it only after success.
                var userLogonDevice = Systems.GetUserLogonDeviceFromSystem(_currentSystem);
                // A supplied logon delegate replaces the PIN call. If that delegate returns a null
                // task, the ?? falls back to the PIN logon.
                var rwslogon = await (logon?.Invoke(deviceId, userLogonDevice) ?? _tmcClient.PerformLogonByPin(driverPin, deviceId, userLogonDevice, App.UserIsSubcontractor));
                // The response is recorded against the current system before the session changes,
                // so a failure here leaves the session untouched.
                _systems.AddLogonResponseToSystem(_currentSystem, rwslogon);

                // In the user name and card flows this holds the user name or card id that was
                // passed as the PIN.
                App.TmcUserSession.Username = driverPin;
                App.TmcUserSession.Driver = rwslogon.Driver;
                App.TmcUserSession.PlannedVehicle = rwslogon.PlannedVehicle;
                // In the route flow this tractor is later replaced by the one from the journey
                // logon.
                App.TmcUserSession.Tractor = new Resource(rwslogon.Tractor);
                App.UserIsSubcontractor = _settingsFileReader.IsSubContractor;
                App.IsLoggedIn = true;
                // Persisted only after every session field and the logged-in flag are set.
                App.SaveState();

                Logger.CompleteTimedEvent(eventId, "Processing",
                    new System.Collections.Generic.Dictionary<string, object>
                        {{"Method", "JourneyLogonByRouteIdLogic.TryDriverLogon"}});

                return true;
            }
            catch (UnsuccessfulResponseException unSuccessException)
            {
                Logger.LogException(LogLevel.Fatal, unSuccessException);
                var msg = _statusCodeHelper.GetErrorMessage(unSuccessException.ErrorCode);
                await AlertService.DisplayOKAlert(string.Empty, msg);
            }
            catch (TaskCanceledException taskCancelledException)
            {
                Logger.LogException(LogLevel.Fatal, taskCancelledException);
                await AlertService.DisplayOKAlert(string.Empty, Strings.ConnectionError);
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Fatal, exception);
                await AlertService.DisplayOKAlert(string.Empty, Strings.UnexpectedError);
            }

            // Reached only after one of the catches above has logged the error and shown an alert.
            return false;
        }
    }
}
