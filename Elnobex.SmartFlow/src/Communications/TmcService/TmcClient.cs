/*
 * Turns app actions into TMC RWS requests and either sends them now or queues them. Each public
 * method builds its request through an RwsRequestMetaFactory, which is created for that call from
 * the active host system's TmcBaseUrl. Reads, logons and journey logons go through _requestSender
 * and throw UnsuccessfulResponseException on a non-success status. Event-style updates are packed
 * into RmqMessage objects and handed to _rmqService. The parameterless factory method also
 * refreshes _activeSystemId, which the later logon-type preference lookups use as their scope, so
 * every method builds its factory before adding headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.TmcService.Data;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta;
using Elnobex.TMCRWSRequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using TrailerSeals = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TrailerSeals;
using SourceType = Elnobex.SmartFlow.Data.SmartFlow.SourceType;

namespace Elnobex.SmartFlow.Communications.TmcService
{
    /// <summary>
    /// Each request is built from the host system that is active when the method is called, so
    /// switching systems between calls is picked up without recreating this client. Any instance
    /// state beyond the injected services is limited to _activeSystemId.
    /// </summary>
    public class TmcClient : ITmcClient
    {
        private readonly ILogger _logger;
        private readonly IAppClientProvider<HttpRequestMessage, HttpResponseMessage> _appClientProvider;
        private readonly IRmqService _rmqService;
        private readonly IRequestSender _requestSender;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;
        /// <summary>
        /// Overwritten every time the parameterless GetRwsRequestMetaFactory runs, and read by
        /// PerformLogOff and IncludePinLogonTypeHeaderIfRequired as the scope for the
        /// "Workflow.Logon.Type" preference. It stays null until the first such call, and the url
        /// overload used by AddDeviceToSystem leaves it untouched.
        /// </summary>
        private string _activeSystemId;
        /// <summary>
        /// Class name stamped onto every queued RmqMessage as its SuccessValidatorClassName; it is
        /// passed along as text, so renaming or moving that class without updating this string
        /// breaks the link silently.
        /// </summary>
        private const string DefaultSuccessValidatorClassName = "Elnobex.Mobile.RMQService.Core.RmqResponseMessageValidator";

        public TmcClient(
            IAppClientProvider<HttpRequestMessage, HttpResponseMessage> appClientProvider,
            IRmqService rmqService,
            IRequestSender requestSender,
            IHostSystemProvider hostSystemProvider,
            IPreferencesWrapper preferencesWrapper)
        {
            // The logger is taken from the service locator rather than injected, so unlike the
            // other dependencies it is not null-checked here.
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _appClientProvider = appClientProvider ?? throw new ArgumentNullException(nameof(appClientProvider));
            _rmqService = rmqService ?? throw new ArgumentNullException(nameof(rmqService));
            _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            _hostSystemProvider = hostSystemProvider ??
                                  throw new ArgumentNullException(nameof(hostSystemProvider));
            _preferencesWrapper = preferencesWrapper ?? throw new ArgumentNullException(nameof(preferencesWrapper));
        }
        
         /// <summary>
         /// Reads the active host system afresh on every call. As a side effect it records that
         /// system's Id for later preference lookups, which is why callers must invoke it before
         /// IncludePinLogonTypeHeaderIfRequired.
         /// </summary>
         private RwsRequestMetaFactory GetRwsRequestMetaFactory()
        {
             HostSystem activeSystem = _hostSystemProvider.GetActiveSystem();
            // A null Id is stored as an empty string, so preference lookups always receive a
            // non-null scope.
            _activeSystemId = activeSystem.Id ?? string.Empty;
            return GetRwsRequestMetaFactory(activeSystem.TmcBaseUrl);
        }

        private RwsRequestMetaFactory GetRwsRequestMetaFactory(string url)
        {
            var uri = new Uri(url);
            string version = uri.Segments.Last();

            return new RwsRequestMetaFactory(uri.OriginalString.Replace(version, ""), version);
        }

        /// <summary>
        /// Packs a built request into an RmqMessage and hands it to the queue. The returned task
        /// completes once the body bytes are read and the message is queued, so callers never see
        /// the server's response or status. eventName is copied onto the message only when
        /// raiseEvent is true and the name is not blank; every caller in this class leaves
        /// raiseEvent at its default of true.
        /// </summary>
        private async Task QueueRequest(IRequestMeta<object, object> requestMeta, string eventName = null, bool raiseEvent = true)
        {
            _logger.LogMessage(LogLevel.Debug, $"QueueRequest - {requestMeta.Method} {requestMeta.Url}");

            // The body is read into a byte array because the queued message must carry its content
            // independently of the HttpContent object the factory created.
            var content = await requestMeta.Content.ReadAsByteArrayAsync();

            var rmqMessage = new RmqMessage
            {
                Method = requestMeta.Method.ToHttpMethod(),
                Url = requestMeta.Url,
                Content = content,
                SuccessValidatorClassName = DefaultSuccessValidatorClassName
            };

            if (raiseEvent && !string.IsNullOrWhiteSpace(eventName))
            {
                rmqMessage.EventName = eventName;
            }

            _rmqService.QueueMessage(rmqMessage);
        }

        /// <summary>
        /// Registers a device against an explicitly given URL rather than the active system, so it
        /// can run before a system is chosen; it therefore does not refresh _activeSystemId. It is
        /// also stricter than the other calls: a success status whose body could not be read into a
        /// success object still throws.
        /// </summary>
        public async Task<AddDeviceResponse> AddDeviceToSystem(string url, string deviceId,
            UserLogonDevice device)
        {
            var metaFactory = GetRwsRequestMetaFactory(url);
            
            _logger.LogMessage(LogLevel.Debug, "Called TmcClient AddDeviceToSystem with deviceId: \"" + deviceId + "\".");

            var addDeviceRequestMeta = metaFactory.CreateAddDeviceRequestMeta(deviceId, device);
            // The request goes out with no authorization, since no logon token exists yet at
            // registration time.
            addDeviceRequestMeta.AuthType = AuthType.None;

            var response = await _requestSender.SendRequestAsync<AddDeviceResponse, BadRequest>(addDeviceRequestMeta, _appClientProvider, "AddDeviceToSystem");
            _logger.LogMessage(LogLevel.Debug, $"AddDeviceToSystem - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode || response.SuccessObject == null)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Stores a PIN-derived auth token, sends the PIN logon, then replaces the stored token
        /// with the one returned. The token is written before the request is sent, so after a
        /// failed logon the pre-logon token remains in secure storage.
        /// </summary>
        public async Task<RwsLogon> PerformLogonByPin(string pin, string deviceId, UserLogonDevice device, bool subContractor)
        {
            // Subcontractor logons send source type Store (4) and all others send Staged (5).
            var sourceType = (int)(subContractor ? SourceType.Store : SourceType.Staged);
            
            var metaFactory = GetRwsRequestMetaFactory();
            
            // Token built from the PIN alone; the same PIN also goes into the request body below.
            var token = metaFactory.GetAuthorizationToken(LogonMethod.DriverPin, pin);
            
            await StoreAuthToken(token);
            
            var logonRequestMeta = metaFactory.CreateDriverPinLogOnToDeviceRequestMeta(pin, deviceId, device, null,
                sourceType);

            var response = await _requestSender.SendRequestAsync<RwsLogon, BadRequest>(logonRequestMeta, _appClientProvider, "PerformLogonByPin");
            _logger.LogMessage(LogLevel.Debug, $"{nameof(PerformLogonByPin)} StatusCode={response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            //The TMC API does refresh the token on successful logon with a PIN so need to get the new one from the response and store it.
            RwsLogon rwsLogon = response.SuccessObject;
            // The stored token is replaced only when the response carries a non-empty one;
            // otherwise the token written before the request stays in place.
            if (!string.IsNullOrEmpty(rwsLogon.AuthToken))
            {
                await StoreAuthToken(rwsLogon.AuthToken);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Same token-then-logon-then-refresh order as PerformLogonByPin. Here the token is built
        /// from the card id plus its HMAC, while the logon request itself carries the plain card
        /// id.
        /// </summary>
        public async Task<RwsLogon> PerformLogonByDriverCard(string driverCardId, string deviceId,
            UserLogonDevice device)
        {
            var metaFactory = GetRwsRequestMetaFactory();
            // The card id is joined to its HMAC with an underscore: for card id "123" the token
            // input becomes "123_" followed by the value TmcHmacGenerator returns for "123".
            var encryptedDriverCardId = $"{driverCardId}_{TmcHmacGenerator.GetHmac(driverCardId)}";
            var token = metaFactory.GetAuthorizationToken(LogonMethod.DriverCard, encryptedDriverCardId);
            await StoreAuthToken(token);

            var logonRequestMeta = metaFactory.CreateDriverCardLogOnToDevice(driverCardId, deviceId, device);

            var response = await _requestSender.SendRequestAsync<RwsLogon, BadRequest>(logonRequestMeta, _appClientProvider, "PerformLogonByDriverCard");
            _logger.LogMessage(LogLevel.Debug, $"{nameof(PerformLogonByDriverCard)} StatusCode={response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }
            
            //The TMC API does refresh the token on successful logon with a Driver card so need to get the new one from the response and store it.
            RwsLogon rwsLogon = response.SuccessObject;
            // Only a non-empty returned token overwrites the one stored before the request.
            if (!string.IsNullOrEmpty(rwsLogon.AuthToken))
            {
                await StoreAuthToken(rwsLogon.AuthToken);
            }
            
            return response.SuccessObject;
        }

        /// <summary>
        /// Username logon: the token is built from the username and password, but the request body
        /// gets only the username, so the password travels in the token alone.
        /// </summary>
        public async Task<RwsLogon> PerformLogonByUsername(string username, string password, string deviceId,
            UserLogonDevice device)
        {
            var metaFactory = GetRwsRequestMetaFactory();
            var token = metaFactory.GetAuthorizationToken(LogonMethod.DriverId, username, password);
            await StoreAuthToken(token);

            var logonRequestMeta = metaFactory.CreateSmartPodLogOnToDeviceRequestMeta(username, deviceId, device, null);

            var response = await _requestSender.SendRequestAsync<RwsLogon, BadRequest>(logonRequestMeta, _appClientProvider, "PerformLogonByUsername");
            _logger.LogMessage(LogLevel.Debug, $"{nameof(PerformLogonByUsername)} StatusCode={response.Response.StatusCode}");
           
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }
            
            //The TMC API does refresh the token on successful logon with a SmartPod logon so need to get the new one from the response and store it.
            RwsLogon rwsLogon = response.SuccessObject;
            // As with the other logons, an empty returned token leaves the pre-request token
            // stored.
            if (!string.IsNullOrEmpty(rwsLogon.AuthToken))
            {
                await StoreAuthToken(rwsLogon.AuthToken);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Writes the token under Constants.TmcAuthToken, resolving secure storage on each call.
        /// Any failure is logged and rethrown with its original stack, so a logon method stops
        /// before sending rather than carrying on with an unstored token.
        /// </summary>
        private async Task StoreAuthToken(string authToken)
        {
            try
            {
                var secureStorage = IoC.ServiceLocator.Resolve<ISecureStorageWrapper>();
                _logger.LogMessage(LogLevel.Debug, "Storing TMC auth token");
                await secureStorage.SetAsync(Constants.TmcAuthToken, authToken);
            }
            catch (Exception exc)
            {
                _logger.LogException(LogLevel.Error, exc);
                throw;
            }
        }

        /// <summary>
        /// Chooses one of three logoff requests from the logon type stored for the active system,
        /// and stamps the logoff with the current UTC time. No PIN header is added to this request.
        /// </summary>
        public async Task PerformLogOff(string username, string deviceId)
        {
            // Built first so that _activeSystemId is current when the preference is read on the
            // next line.
            var metaFactory = GetRwsRequestMetaFactory();
            
            // When no logon type is stored, DriverPin is the default, which selects the PIN logoff
            // below.
            var logonType = _preferencesWrapper.Get("Workflow.Logon.Type", LogonType.DriverPin, _activeSystemId);

            IRequestMeta<object, BadRequest> logonRequestMeta;
            // The stored value is lowercased before matching, so these case labels only match if
            // the LogonType constants are themselves lowercase. Any value that matches neither
            // label, including a haulier PIN, falls to the default and uses the PIN logoff.
            switch (logonType.ToLowerInvariant())
            {
                case LogonType.Username:
                    logonRequestMeta = metaFactory.CreateSmartPodLogOffDeviceRequestMeta(username, deviceId, DateTime.UtcNow, null);
                    break;
                case LogonType.DriverCard:
                    logonRequestMeta = metaFactory.CreateLogDriverCardOffDeviceRequestMeta(username, deviceId, DateTime.UtcNow, null);
                    break;
                default:
                    logonRequestMeta = metaFactory.CreateDriverPinLogOffDeviceRequestMeta(username, deviceId, DateTime.UtcNow, null);
                    break;
            }
            

            var response = await _requestSender.SendRequestAsync<object, BadRequest>(logonRequestMeta, _appClientProvider, "PerformLogOff");
            _logger.LogMessage(LogLevel.Debug, $"PerformLogOff - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }
        }

        /// <summary>
        /// Journey logon by trailer, sent straight away and returning the server's multi-journey
        /// result; it throws on any non-success status.
        /// </summary>
        public async Task<MultiJourneyLogon> PerformJourneyLogOn(JourneyLogon journeyLogon)
        {
            var journeyLogonRequestMeta = GetRwsRequestMetaFactory().CreateMultiJourneyLogonByTrailerRequestMeta(journeyLogon);
            // The header step reads _activeSystemId, which the factory call on the previous line
            // has just refreshed; the same order is repeated in every method below.
            journeyLogonRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(journeyLogonRequestMeta.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<MultiJourneyLogon, BadRequest>(journeyLogonRequestMeta, _appClientProvider, "PerformJourneyLogOn");
            _logger.LogMessage(LogLevel.Debug, $"PerformJourneyLogOn - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Journey logon keyed by route id, sent straight away; it throws on any non-success
        /// status.
        /// </summary>
        public async Task<MultiJourneyLogon> PerformJourneyLogonByRouteId(JourneyLogon journeyLogon)
        {
            var postJourneyLogonRequestMeta = GetRwsRequestMetaFactory().CreateJourneyLogonByRouteIdRequestMeta(journeyLogon);
            postJourneyLogonRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(postJourneyLogonRequestMeta.AdditionalHeaders);
            
            var response = await _requestSender.SendRequestAsync<MultiJourneyLogon, BadRequest>(postJourneyLogonRequestMeta, _appClientProvider, "PerformJourneyLogonByRouteId");
            _logger.LogMessage(LogLevel.Debug, $"PerformJourneyLogOnByRouteId - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Journey logon keyed by journey id, sent straight away; the response type differs from
        /// the route and trailer logons.
        /// </summary>
        public async Task<JourneyLogonResponse> PerformJourneyLogonByJourneyId(JourneyLogon journeyLogon)
        {
            var postJourneyLogonRequestMeta = GetRwsRequestMetaFactory().CreateJourneyLogonByJourneyIdRequestMeta(journeyLogon);
            postJourneyLogonRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(postJourneyLogonRequestMeta.AdditionalHeaders);
            
            var response = await _requestSender.SendRequestAsync<JourneyLogonResponse, BadRequest>(postJourneyLogonRequestMeta, _appClientProvider, "PerformJourneyLogonByJourneyId");
            _logger.LogMessage(LogLevel.Debug, $"PerformJourneyLogonByJourneyId - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Looks up a vehicle and tolerates one specific failure: when the error message contains
        /// "Vehicle not recognised" it returns whatever SuccessObject holds for the failed response
        /// instead of throwing. ConfigureAwait(false) means the code after the await may run off
        /// the caller's context.
        /// </summary>
        public async Task<Resource> GetVehicleAsync(string vehicleId)
        {
            var searchMeta = GetRwsRequestMetaFactory().CreateGetVehicleRequestMeta(vehicleId);
            searchMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(searchMeta.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<Resource, BadRequest>(searchMeta, _appClientProvider, "GetVehicleAsync").ConfigureAwait(false);
            _logger.LogMessage(LogLevel.Debug, $"{nameof(GetVehicleAsync)} - {response.Response.StatusCode}");
            
            // Example: a failed status whose error message reads "Vehicle not recognised: X" does
            // not throw. A failed status with no error object, or no message, makes the
            // null-conditional chain yield null, which becomes false through ??, so it throws. The
            // check is case-sensitive.
            if (!response.Response.IsSuccessStatusCode && !(response.UnsuccessfulObject?.Message?.Contains("Vehicle not recognised") ?? false))
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Logs a journey that was not planned in advance, sent straight away; it throws on any
        /// non-success status.
        /// </summary>
        public async Task<JourneyLogonResponse> PerformUnplannedJourneyLogon(JourneyLogon journeyLogon)
        {
            var postJourneyLogonRequestMeta = GetRwsRequestMetaFactory().CreateUnplannedJourneyLogon(journeyLogon);
            postJourneyLogonRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(postJourneyLogonRequestMeta.AdditionalHeaders);
            
            var response = await _requestSender.SendRequestAsync<JourneyLogonResponse, BadRequest>(postJourneyLogonRequestMeta, _appClientProvider, "PerformUnplannedJourneyLogon");
            _logger.LogMessage(LogLevel.Debug, $"PerformUnplannedJourneyLogon - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Queued rather than sent, so the task completes without a server status, and delivery
        /// problems cannot surface here as UnsuccessfulResponseException.
        /// </summary>
        public async Task SendSystemEvent(SystemEvent systemEvent)
        {
            // systemEvent is dereferenced here, before any request is built, so a null argument
            // fails at this line.
            _logger.LogMessage(LogLevel.Debug, $"SendSystemEvent - {systemEvent.DisplayName}");

            var postJourneyLogonRequestMeta = GetRwsRequestMetaFactory().CreateSendSystemEventRequestMeta(systemEvent);
            postJourneyLogonRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(postJourneyLogonRequestMeta.AdditionalHeaders);
            
            await QueueRequest(postJourneyLogonRequestMeta, "TmcClient-SendSystemEvent");
        }

        /// <summary>
        /// Queues the start of a calendar entry; it is built by the factory's start method, unlike
        /// SendCalendarEntryImport.
        /// </summary>
        public async Task SendCalendarEntryStart(string driverId, CalendarEntry calendarEntry)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendCalendarEntryStart - {calendarEntry.Text}");

            var postCalendarEntryRequestMeta = GetRwsRequestMetaFactory().CreateStartCalendarEntryRequestMeta(driverId, calendarEntry);
            postCalendarEntryRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(postCalendarEntryRequestMeta.AdditionalHeaders);
            
            await QueueRequest(postCalendarEntryRequestMeta, "TmcClient-SendCalendarEntryStart");
        }

        /// <summary>
        /// Queues an imported calendar entry through the factory's add method rather than its start
        /// method.
        /// </summary>
        public async Task SendCalendarEntryImport(string driverId, CalendarEntry calendarEntry)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendCalendarEntryImport - {calendarEntry.Text}");

            var postCalendarEntryRequestMeta = GetRwsRequestMetaFactory().CreateAddCalendarEntryRequestMeta(driverId, calendarEntry);
            postCalendarEntryRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(postCalendarEntryRequestMeta.AdditionalHeaders);

            await QueueRequest(postCalendarEntryRequestMeta, "TmcClient-SendCalendarEntryImport");
        }

        /// <summary>
        /// Activates a journey as the first site is departed, sent straight away. It returns true
        /// on success and otherwise throws, so it never returns false.
        /// </summary>
        public async Task<bool> SendJourneyActivation(string journeyId, string deviceId, DateTime atdUtc)
        {
            var journeyActivationMeta = GetRwsRequestMetaFactory().CreateJourneyActivateOnDepartureOfFirstSiteVisitRequestMeta(journeyId, deviceId, atdUtc);
            journeyActivationMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(journeyActivationMeta.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<object, BadRequest>(journeyActivationMeta, _appClientProvider, "SendJourneyActivation");
            _logger.LogMessage(LogLevel.Debug, $"SendJourneyActivation - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return true;
        }

        /// <summary>
        /// Short form of the POD/POC upload: passes the device id as a plain string and forwards
        /// only the site's times, sequence, consignments, signature and clause, then queues the
        /// request.
        /// </summary>
        public async Task SendPodPocForSite(string journeyId, string journeyDropId, string deviceId, PodPocForSite podPocForSite, int? sourceType)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendPODPOCForSite - journeyId={journeyId}, journeyDropId={journeyDropId}, actualCallSequence={podPocForSite.ActualCallSequence}, ata={podPocForSite.Ata}, atd={podPocForSite.Atd}, device={deviceId}");

            var sendPodPocRequestMeta = GetRwsRequestMetaFactory().CreatePodPocForSiteRequestMeta(
                journeyId,
                journeyDropId,
                deviceId,
                podPocForSite.Ata,
                podPocForSite.Atd,
                podPocForSite.ActualCallSequence,
                podPocForSite.Consignments,
                podPocForSite.Signatory,
                podPocForSite.Signature,
                sourceType,
                podPocForSite.Clause);
            sendPodPocRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(sendPodPocRequestMeta.AdditionalHeaders);

            await QueueRequest(sendPodPocRequestMeta, "TmcClient-SendPodPocForSite");
        }

        /// <summary>
        /// Long form of the POD/POC upload. The device id is wrapped in a JourneyActivateDevice,
        /// and Images are included here but not in the short form. The factory arguments are
        /// positional, so their order must match the factory signature exactly.
        /// </summary>
        public async Task SendPodPocForSite(string journeyId, string journeyDropId, string deviceId, PodPocForSite podPocForSite, int? sourceType, bool? isRevisit, bool? consignmentImagesSentSeparately)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendPODPOCForSite - journeyId={journeyId}, journeyDropId={journeyDropId}, actualCallSequence={podPocForSite.ActualCallSequence}, ata={podPocForSite.Ata}, atd={podPocForSite.Atd}, device={deviceId}");

            var requestMetaFactory = GetRwsRequestMetaFactory();
            // Ata and Atd are each passed twice, in two separate positions, and unset optional
            // fields are filled with nulls. A null isRevisit or consignmentImagesSentSeparately
            // becomes false, and a fixed false is passed just before them.
            var sendPodPocRequestMeta = requestMetaFactory.CreatePodPocForSiteRequestMeta(
                journeyId,
                journeyDropId,
                new JourneyActivateDevice { Id = deviceId },
                podPocForSite.Ata,
                podPocForSite.Atd,
                podPocForSite.ActualCallSequence,
                podPocForSite.Clause,
                podPocForSite.Consignments,
                null,
                podPocForSite.Ata,
                podPocForSite.Atd,
                podPocForSite.Signatory,
                podPocForSite.Signature,
                podPocForSite.Images,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                sourceType,
                false,
                isRevisit ?? false,
                consignmentImagesSentSeparately ?? false);
            sendPodPocRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(sendPodPocRequestMeta.AdditionalHeaders);

            await QueueRequest(sendPodPocRequestMeta, "TmcClient-SendPodPocForSite");
        }

        /// <summary>
        /// Queues journey completion for the final site visit. The device id is wrapped in a
        /// JourneyDevice, and ata and atd are each passed in two positions. siteVisit is
        /// dereferenced in the log line, so it must not be null.
        /// </summary>
        public async Task CompleteJourney(string journeyId, string deviceId, DateTime ata, DateTime atd, int actualCallSequence, CompleteJourneySiteVisit siteVisit)
        {
            _logger.LogMessage(LogLevel.Debug, $"CompleteJourney - journeyId={journeyId}, journeyDropId={siteVisit.JourneyDropId}, actualCallSequence={actualCallSequence}, ata={ata}, atd={atd}, device={deviceId}");

            var completeJourneyRequestMeta = GetRwsRequestMetaFactory().CreateCompleteJourneyRequestMeta(
                journeyId,
                new JourneyDevice {Id = deviceId},
                ata,
                atd,
                actualCallSequence,
                siteVisit,
                null,
                ata,
                atd,
                null);
            completeJourneyRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(completeJourneyRequestMeta.AdditionalHeaders);
            
            await QueueRequest(completeJourneyRequestMeta, "TmcClient-CompleteJourney");
        }

        /// <summary>
        /// Queues a journey reset; journeyPreviouslyPaused defaults to false. device is
        /// dereferenced in the log line, so it must not be null.
        /// </summary>
        public async Task ResetJourney(string journeyId, JourneyDevice device, DateTime dateTime, bool justLoggedOff,
            bool journeyPreviouslyPaused = false)
        {
            _logger.LogMessage(LogLevel.Debug, $"ResetJourney - journeyId={journeyId}, dateTime={dateTime}, justLoggedOff={justLoggedOff}, journeyPreviouslyPaused={journeyPreviouslyPaused}, device={device.Id}");

            var resetJourneyRequestMeta = GetRwsRequestMetaFactory().CreateResetJourneyRequestMeta(journeyId, device,
                dateTime, justLoggedOff, journeyPreviouslyPaused);
            resetJourneyRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(resetJourneyRequestMeta.AdditionalHeaders);
            
            await QueueRequest(resetJourneyRequestMeta, "TmcClient-ResetJourney");
        }

        /// <summary>
        /// Queues the resumption of a journey at resumeDateTime; device must not be null because
        /// the log line reads its Id.
        /// </summary>
        public async Task ResumeJourney(string journeyId, JourneyActivateDevice device, DateTime resumeDateTime)
        {
            _logger.LogMessage(LogLevel.Debug, $"ResumeJourney - journeyId={journeyId}, resumeDateTime={resumeDateTime}, device={device.Id}");

            var resumeJourneyRequestMeta = GetRwsRequestMetaFactory().CreateResumeJourneyRequestMeta(journeyId, device, resumeDateTime);
            resumeJourneyRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(resumeJourneyRequestMeta.AdditionalHeaders);
            
            await QueueRequest(resumeJourneyRequestMeta, "TmcClient-ResumeJourney");
        }

        /// <summary>
        /// Queues a request marking a drop as the next site at eventTime; device is read in the log
        /// line, so it must not be null.
        /// </summary>
        public async Task SetAsNextSite(string journeyId, string journeyDropId, JourneyDevice device, DateTime eventTime)
        {
            _logger.LogMessage(LogLevel.Debug, $"SetAsNextSite - journeyId={journeyId}, journeyDropId={journeyDropId}, eventTime={eventTime}, device={device.Id}");

            var setAsNextSiteRequestMeta = GetRwsRequestMetaFactory().CreateSetAsNextSiteRequestMeta(journeyId, journeyDropId, device, eventTime);
            setAsNextSiteRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(setAsNextSiteRequestMeta.AdditionalHeaders);
            
            await QueueRequest(setAsNextSiteRequestMeta, "TmcClient-SetAsNextSite");
        }

        /// <summary>
        /// Queues a site arrival, carrying both the arrival time and the device-recorded arrival
        /// time. location is split into latitude and longitude here, and both location and device
        /// are dereferenced in the log line, so neither may be null.
        /// </summary>
        public async Task SendSiteArrival(string journeyId, string journeyDropId, JourneyDevice device, DateTime ata,
            DateTime deviceAta, string barcodeNoReadRef, Location location)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendSiteArrival - journeyId={journeyId}, journeyDropId={journeyDropId}, ata={ata}, deviceAta={deviceAta}, barcodeNoReadRef={barcodeNoReadRef}, latitude={location.Latitude}, longitude={location.Longitude}, device={device.Id}");

            var arriveAtSiteRequestMeta = GetRwsRequestMetaFactory().CreateArriveAtSiteRequestMeta(journeyId,
                journeyDropId, device, ata, deviceAta, barcodeNoReadRef, location.Latitude, location.Longitude);
            arriveAtSiteRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(arriveAtSiteRequestMeta.AdditionalHeaders);
            
            await QueueRequest(arriveAtSiteRequestMeta, "TmcClient-SendSiteArrival");
        }

        /// <summary>
        /// Fetches all messages for the driver and device, sent straight away; it throws on any
        /// non-success status.
        /// </summary>
        public async Task<Message> GetAllMessages(string driverId, string deviceId, int journeyId = 0)
        {
            var getAllMessagesMeta = GetRwsRequestMetaFactory().CreateGetAllMessagesRequestMeta(driverId, deviceId);
            getAllMessagesMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(getAllMessagesMeta.AdditionalHeaders);

            // The extra false argument to the sender appears only here and in
            // IdentifyNextPlannedJourney; every other direct request uses the sender's default.
            var response = await _requestSender.SendRequestAsync<Message, BadRequest>(getAllMessagesMeta, _appClientProvider, "GetAllMessages", false);
            _logger.LogMessage(LogLevel.Debug, $"GetAllMessages - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Uploads a log stream straight away. The stream is handed to the factory and is not
        /// closed or disposed here, so the caller keeps ownership of it.
        /// </summary>
        public async Task UploadDeviceLog(System.IO.Stream fileContent, string deviceId, string subject)
        {
            var uploadLogMeta = GetRwsRequestMetaFactory().CreateUploadDeviceLogMeta(fileContent, deviceId, subject);
            uploadLogMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(uploadLogMeta.AdditionalHeaders);
            
            var response = await _requestSender.SendRequestAsync<object, BadRequest>(uploadLogMeta, _appClientProvider, "UploadDeviceLog");
            _logger.LogMessage(LogLevel.Debug, $"UploadDeviceLog - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }
        }

        /// <summary>
        /// Exchanges a haulier PIN for a numeric haulier id. The request carries no authorization,
        /// so it can run before any driver logon.
        /// </summary>
        public async Task<int> RequestHaulierId(string haulierPin)
        {
            var haulierIdRequestMeta = GetRwsRequestMetaFactory().CreateRequestHaulierIdRequestMeta(haulierPin);
            haulierIdRequestMeta.AuthType = AuthType.None;

            var response = await _requestSender.SendRequestAsync<int, BadRequest>(haulierIdRequestMeta, _appClientProvider, "RequestHaulierId");
            _logger.LogMessage(LogLevel.Debug, $"RequestHaulierId - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Requests a driver tag for a route and haulier without authorization, returning the
        /// string result on success.
        /// </summary>
        public async Task<string> RequestDriverTag(string routeId, string haulierId)
        {
            var driverTagRequestMeta = GetRwsRequestMetaFactory().CreateRequestDriverTagRequestMeta(routeId, haulierId);
            driverTagRequestMeta.AuthType = AuthType.None;

            var response = await _requestSender.SendRequestAsync<string, BadRequest>(driverTagRequestMeta, _appClientProvider, "RequestDriverTag");
            _logger.LogMessage(LogLevel.Debug, $"RequestDriverTag - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Suspends or pauses a journey straight away, optionally with a position and a replacement
        /// driver card id; it throws on any non-success status.
        /// </summary>
        public async Task SuspendJourney(string journeyId, JourneyActivateDevice device, DateTime deviceTime,
            string newDriverCardId,
            bool? pauseJourney, double? latitude, double? longitude, bool removeDeviceResourceOnly = false)
        {
            var suspendJourneyRequestMeta = GetRwsRequestMetaFactory().CreateSuspendJourneyRequestMeta(
                journeyId,
                device,
                deviceTime,
                newDriverCardId,
                pauseJourney,
                latitude,
                longitude,
                removeDeviceResourceOnly
            );
            suspendJourneyRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(suspendJourneyRequestMeta.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<object, BadRequest>(suspendJourneyRequestMeta, _appClientProvider, "SuspendJourney");
            _logger.LogMessage(LogLevel.Debug, $"{nameof(SuspendJourney)} - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }
        }

        /// <summary>
        /// Fetches one journey update by journey and update id, sent straight away; it throws on
        /// any non-success status.
        /// </summary>
        public async Task<Journey> GetJourneyUpdate(string journeyId, string updateId, string currentJourneyId = "0")
        {
            var getJourneyUpdateRequestMeta = GetRwsRequestMetaFactory().CreateGetJourneyUpdateRequestMeta(journeyId, updateId);
            getJourneyUpdateRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(getJourneyUpdateRequestMeta.AdditionalHeaders);
            
            var response = await _requestSender.SendRequestAsync<Journey, BadRequest>(getJourneyUpdateRequestMeta, _appClientProvider, "GetJourneyUpdate");
            _logger.LogMessage(LogLevel.Debug, $"GetJourneyUpdate - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Queues the receipt acknowledgement for a journey update, stamped with receivedTime.
        /// </summary>
        public async Task MarkJourneyUpdateReceived(string journeyId, string updateId, DateTime receivedTime, string currentJourneyId = "0")
        {
            _logger.LogMessage(LogLevel.Debug, $"MarkJourneyUpdateReceived - journeyId={journeyId}, updateId={updateId}, receivedTime={receivedTime}");

            var updateReceivedRequestMeta = GetRwsRequestMetaFactory().CreateMarkJourneyUpdateReceivedRequestMeta(
                journeyId,
                updateId,
                receivedTime);
            updateReceivedRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(updateReceivedRequestMeta.AdditionalHeaders);
            
            await QueueRequest(updateReceivedRequestMeta, "TmcClient-MarkJourneyUpdateReceived");
        }

        /// <summary>
        /// Queues the driver's acknowledgement of a journey update, which is a separate request
        /// from the received marker.
        /// </summary>
        public async Task AcknowledgeJourneyUpdate(string journeyId, string updateId, DateTime acknowledgedTime)
        {
            _logger.LogMessage(LogLevel.Debug, $"AcknowledgeJourneyUpdate - journeyId={journeyId}, updateId={updateId}, acknowledgedTime={acknowledgedTime}");

            var updateAcknowledgedRequestMeta = GetRwsRequestMetaFactory()
                .CreateAcknowledgeJourneyUpdateRequestMeta(journeyId, updateId, acknowledgedTime);
            updateAcknowledgedRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(updateAcknowledgedRequestMeta.AdditionalHeaders);
            
            await QueueRequest(updateAcknowledgedRequestMeta, "TmcClient-AcknowledgeJourneyUpdate");
        }

        /// <summary>
        /// Queues a failure for a journey update that arrived too late for the given drop, carrying
        /// the drop id and site name.
        /// </summary>
        public async Task FailJourneyUpdate(string journeyId, string updateId, DateTime receivedTime, string journeyDropId, string siteName)
        {
            _logger.LogMessage(LogLevel.Debug, $"FailJourneyUpdate - journeyId={journeyId}, updateId={updateId}, receivedTime={receivedTime}, journeyDropId={journeyDropId}, siteName={siteName}");

            var updateFailedRequestMeta = GetRwsRequestMetaFactory().CreateFailLateJourneyUpdateRequestMeta(
                journeyId,
                updateId,
                receivedTime,
                journeyDropId,
                siteName);
            updateFailedRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(updateFailedRequestMeta.AdditionalHeaders);
            
            await QueueRequest(updateFailedRequestMeta, "TmcClient-FailJourneyUpdate");
        }

        /// <summary>
        /// Queues a tracked event for a vehicle.
        /// </summary>
        public async Task SendProcessTrackedEvent(string vehicleId, TrackedEvent trackedEvent)
        {
            _logger.LogMessage(LogLevel.Debug, "SendProcessTrackedEvent");

            var trackedEventMeta = GetRwsRequestMetaFactory().CreateProcessTrackedEventMeta(vehicleId, trackedEvent);
            trackedEventMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(trackedEventMeta.AdditionalHeaders);

            // No event name is passed, so the queued message carries no EventName.
            await QueueRequest(trackedEventMeta);
        }

        /// <summary>
        /// Queues consignment images as their own request; consignmentImages is dereferenced in the
        /// log line, so it must not be null.
        /// </summary>
        public async Task AddConsignmentImages(ConsignmentImages consignmentImages)
        {
            _logger.LogMessage(LogLevel.Debug, $"SendAddConsignmentImages - journeyId={consignmentImages.JourneyId}, journeyDropId={consignmentImages.JourneyDropId}, orderRef={consignmentImages.OrderRef}");

            var addConsignmentImagesMeta =
                GetRwsRequestMetaFactory().CreateAddConsignmentImagesRequestMeta(consignmentImages);
            addConsignmentImagesMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(addConsignmentImagesMeta.AdditionalHeaders);

            await QueueRequest(addConsignmentImagesMeta, "TmcClient-AddConsignmentImages");
        }

        /// <summary>
        /// Asks the server for the driver's next planned journey, sent straight away; it throws on
        /// any non-success status.
        /// </summary>
        public async Task<JourneyHolder> IdentifyNextPlannedJourney(string driverId, string deviceId)
        {
            var nextPlannedJourneyRequestMeta = GetRwsRequestMetaFactory().CreateIdentifyNextPlannedJourneyRequestMeta(driverId, deviceId);
            nextPlannedJourneyRequestMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(nextPlannedJourneyRequestMeta.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<JourneyHolder, BadRequest>(nextPlannedJourneyRequestMeta, _appClientProvider, "IdentifyNextPlannedJourney", false);
            _logger.LogMessage(LogLevel.Debug, $"IdentifyNextPlannedJourney - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Not async: it returns the queue task directly. An exception from logging or from
        /// building the request is therefore thrown at the call itself rather than stored in the
        /// returned task. The signature is logged only as present or absent.
        /// </summary>
        public Task InsertTrailerSealsAsync(string trailerId, int journeyId, DateTime sealCaptureDateUtc,
            TrailerSeals trailerSeals, int journeyDropId, string signatory, string signature)
        {
            _logger.LogMessage(LogLevel.Debug, $"InsertTrailerSeals - trailerId={trailerId} journeyId={journeyId} " +
                                               $"sealCaptureDateUtc={sealCaptureDateUtc} trailerSeal1={trailerSeals.TrailerSeal1} " +
                                               $"trailerSeal2={trailerSeals.TrailerSeal2} trailerSeal3={trailerSeals.TrailerSeal3} journeyDropId={journeyDropId} " +
                                               $"signatory={signatory} hasSignature={!string.IsNullOrWhiteSpace(signature)}");
            
            var insertTrailerSealRequest = GetRwsRequestMetaFactory().CreateInsertTrailerSealsMeta(
                trailerId, 
                journeyId, 
                sealCaptureDateUtc, 
                trailerSeals,
                journeyDropId, 
                signatory, 
                signature);
            insertTrailerSealRequest.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(insertTrailerSealRequest.AdditionalHeaders);
            
            return QueueRequest(insertTrailerSealRequest, "TmcClient-InsertTrailerSealsAsync");
        }

        public Task InsertTrailerSealsClauseAsync(string trailerId, int journeyId, DateTime sealClauseCapturedDateUtc,
            Clause trailerSealsClause, int journeyDropId, int journeyDropIdForCapturedSeal, string signatory, string signature)
        {
            // A clause is logged as "Code-SubCode", so code "A" with sub-code "2" logs as "A-2"; a
            // null clause logs as "Null".
            var clause = trailerSealsClause == null ? "Null" : $"{trailerSealsClause.Code}-{trailerSealsClause.SubCode}";
            _logger.LogMessage(LogLevel.Debug, $"InsertTrailerSealsClause - trailerId={trailerId} journeyId={journeyId} " +
                                               $"sealClauseCapturedDateUtc={sealClauseCapturedDateUtc} trailerSealsClause={clause} " +
                                               $"journeyDropId={journeyDropId} journeyDropIdForCapturedSeal={journeyDropIdForCapturedSeal} " +
                                               $"signatory={signatory} hasSignature={!string.IsNullOrWhiteSpace(signature)}");
            
            // Two drop ids are passed: the drop where the clause is recorded and the drop where
            // the seal was captured.
            var insertTrailerSealRequest = GetRwsRequestMetaFactory().CreateInsertTrailerSealsClauseMeta(
                trailerId,
                journeyId,
                sealClauseCapturedDateUtc,
                trailerSealsClause,
                journeyDropId,
                journeyDropIdForCapturedSeal,
                signatory,
                signature);
            insertTrailerSealRequest.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(insertTrailerSealRequest.AdditionalHeaders);
            
            // Returned without awaiting, like InsertTrailerSealsAsync, so errors thrown before
            // queueing surface at the call.
            return QueueRequest(insertTrailerSealRequest, "TmcClient-InsertTrailerSealsClauseAsync");
        }

        /// <summary>
        /// Records a trailer drop straight away; the journey id and position are optional.
        /// </summary>
        public async Task TrailerDropAsync(string trailerId, string tractorId, int? journeyId, double? latitude, double? longitude)
        {
            var trailerDropRequest = GetRwsRequestMetaFactory()
                .CreateTrailerDropRequest(trailerId, tractorId, journeyId, latitude, longitude);
            trailerDropRequest.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(trailerDropRequest.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<object, BadRequest>(trailerDropRequest,
                _appClientProvider, nameof(TrailerDropAsync)).ConfigureAwait(false);
            _logger.LogMessage(LogLevel.Debug, $"{nameof(TrailerDropAsync)} - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
            }
        }

        /// <summary>
        /// Records a trailer pickup straight away and returns the resource from the response.
        /// </summary>
        public async Task<Resource> TrailerPickupAsync(string trailerId, TrailerPickupRequestBody trailerPickupRequestBody)
        {
            var trailerPickupRequest = GetRwsRequestMetaFactory()
                .CreateTrailerPickupRequest(trailerId, trailerPickupRequestBody);
            trailerPickupRequest.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(trailerPickupRequest.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<Resource, BadRequest>(trailerPickupRequest,
                _appClientProvider, nameof(TrailerPickupAsync)).ConfigureAwait(false);
            _logger.LogMessage(LogLevel.Debug, $"{nameof(TrailerPickupAsync)} - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
            }
            
            return response.SuccessObject;
        }  
        
        /// <summary>
        /// Adds the header "LogonType: PIN" when the stored logon type for the active system is a
        /// driver PIN or a haulier PIN, and otherwise returns the dictionary unchanged, which may
        /// be null. Because an unset preference defaults to DriverPin, the header is added unless
        /// another type is stored. Dictionary.Add throws if the key already exists, so this must
        /// run once per request and only on dictionaries that do not already hold "LogonType".
        /// </summary>
        private IDictionary<string, string> IncludePinLogonTypeHeaderIfRequired(IDictionary<string, string> additionalHeaders)
        {
            //The pin type header is required on any request where the token from the logon is a driver pin

            var logonType = _preferencesWrapper.Get(
                "Workflow.Logon.Type",
                LogonType.DriverPin,
                _activeSystemId);

            // Both sides are compared after lowercasing the stored value, so a match relies on the
            // LogonType constants being lowercase.
            if (!logonType.ToLowerInvariant().Equals(LogonType.DriverPin)
                && !logonType.ToLowerInvariant().Equals(LogonType.HaulierPin))
            {
                return additionalHeaders;
            }

            // A null header set from the factory is replaced with a new dictionary, so the caller
            // must assign the return value back onto the request.
            if (additionalHeaders == null)
            {
                additionalHeaders = new Dictionary<string, string>();
            }

            additionalHeaders.Add("LogonType", "PIN");

            return additionalHeaders;
        }


        /// <summary>
        /// Lists up to maxNumberOfJourneys journeys available to the driver and tractor, sent
        /// straight away; it throws on any non-success status.
        /// </summary>
        public async Task<AvailableJourneys> GetAvailableJourneysAsync(string driverId, string tractorId, int maxNumberOfJourneys)
        {
            var availableJourneysMeta = GetRwsRequestMetaFactory().CreateGetAvailableJourneys(driverId, tractorId, maxNumberOfJourneys);
            availableJourneysMeta.AdditionalHeaders = IncludePinLogonTypeHeaderIfRequired(availableJourneysMeta.AdditionalHeaders);

            var response = await _requestSender.SendRequestAsync<AvailableJourneys, BadRequest>(availableJourneysMeta, _appClientProvider, "GetAvailableJourneysAsync");
            _logger.LogMessage(LogLevel.Debug, $"GetAvailableJourneys - {response.Response.StatusCode}");
            
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode,
                    response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }
    }
}
