/*
 * Builds request descriptions for a REST service that covers driver logon and logoff, journeys,
 * site visits, trailers, devices and card payments; nothing here sends a request. Each public
 * method joins the prefix fixed in the constructor with path segments, mostly passed through
 * Uri.EscapeDataString, picks an HTTP method, copies its arguments into a request-body object, and
 * hands these to one shared RequestMetaHelper. It returns the IRequestMeta typed with the expected
 * success result and BadRequest for errors. The only state is two readonly fields, so calls can
 * come in any order. GetAuthorizationToken instead returns a base64 credential string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elnobex.RequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using TrailerSeals = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TrailerSeals;
using Elnobex.TMCRWSRequestMeta.Helpers;

namespace Elnobex.TMCRWSRequestMeta
{
    /// <summary>
    /// Implements IRwsRequestMetaFactory; each public method returns a fresh request description,
    /// and the instance can be reused for any number of requests because its fields never change
    /// after construction.
    /// </summary>
    public class RwsRequestMetaFactory:IRwsRequestMetaFactory
    {
        /// <summary>
        /// Prefix of every URL built below, formed once as baseUrl + "/" + svcUri; each method
        /// appends its own path starting with "/" (or "/validate..." style segments) to it.
        /// </summary>
        private readonly string _baseSvcUrl;
        /// <summary>
        /// Single helper that turns url, body, method and optional headers or content type into the
        /// returned IRequestMeta; created here so the factory needs no other collaborator.
        /// </summary>
        private readonly RequestMetaHelper _requestMetaHelper;

        /// <summary>
        /// No separator is trimmed or checked: baseUrl "b" and svcUri "s" give prefix "b/s", while
        /// baseUrl "b/" gives "b//s", and a null part is concatenated as an empty string.
        /// </summary>
        public RwsRequestMetaFactory(string baseUrl, string svcUri)
        {
            _baseSvcUrl = baseUrl + "/" + svcUri;
            _requestMetaHelper = new RequestMetaHelper();
        }

        /// <summary>
        /// Builds the "user:password" pair in UTF-8 and base64-encodes it, reshaping the two inputs
        /// by logon method first. DriverCard moves the card value into the password and blanks the
        /// user, so "C1" gives ":C1". DriverPin blanks the password, so "1234" gives "1234:" and
        /// the token "MTIzNDo=". DriverId keeps both; with the default null password, "D1" + ":" +
        /// null concatenates as "D1:". Any other enum value throws.
        /// </summary>
        public string GetAuthorizationToken(LogonMethod logonMethod, string username, string password = null)
        {
            switch (logonMethod)
            {
                // The card value must end up after the colon, so it is copied to password before
                // username is cleared; reversing these two lines would lose it.
                case LogonMethod.DriverCard:
                    password = username;
                    username = string.Empty;
                    break;
                // Any password passed with a PIN logon is discarded here.
                case LogonMethod.DriverPin:
                    password = string.Empty;
                    break;
                case LogonMethod.DriverId:
                    break;
                default:
                    // Reached for values cast into LogonMethod that have no case above; no token
                    // is produced.
                    throw new ArgumentOutOfRangeException("logonMethod", logonMethod, null);
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
        }

        /// <summary>
        /// Driver-id logon: both ids go in the path, the device and vehicle in the body, and the
        /// LogonType header tells the service which kind of id the path holds.
        /// </summary>
        public IRequestMeta<RwsLogon, BadRequest> CreateSmartPodLogOnToDeviceRequestMeta(string driverId, string deviceId, UserLogonDevice userLogonDevice, Vehicle vehicle)
        {
            // Uri.EscapeDataString throws ArgumentNullException on null, so a null driverId or
            // deviceId fails here before any request is built.
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(driverId) + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new LogonToDeviceBody
            {
                Device = userLogonDevice,
                Vehicle = vehicle
            };
            // The header value must match the path segment kind used above; the PIN and card
            // logons send "PIN" and "DriverCard" with their own paths.
            var headers = new Dictionary<string, string> { { "LogonType", "DriverId" } };

            return _requestMetaHelper.CreateRequest<RwsLogon, BadRequest>(url, requestObject, Method.Post, headers);
        }

        /// <summary>
        /// Same shape as the driver-id logon but keyed by PIN in the path, and it adds the optional
        /// sourceType to the body; null leaves SourceType null.
        /// </summary>
        public IRequestMeta<RwsLogon, BadRequest> CreateDriverPinLogOnToDeviceRequestMeta(string driverPin, string deviceId, UserLogonDevice userLogonDevice, Vehicle vehicle, int? sourceType)
        {
            var url = _baseSvcUrl + "/driverPIN/" + Uri.EscapeDataString(driverPin) + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new LogonToDeviceBody
            {
                Device = userLogonDevice,
                Vehicle = vehicle,
                SourceType = sourceType
            };
            var headers = new Dictionary<string, string> { { "LogonType", "PIN" } };

            return _requestMetaHelper.CreateRequest<RwsLogon, BadRequest>(url, requestObject, Method.Post, headers);
        }

        /// <summary>
        /// Multi-journey logon keyed by driver in the path; the body carries the tractor, device
        /// and journey lists but no driver id, so the driver is identified only by the URL.
        /// </summary>
        public IRequestMeta<MultiJourneyLogon, BadRequest> CreateMultiJourneyLogonForDriverIdRequestMeta(JourneyLogon journeyLogon)
        {
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(journeyLogon.DriverId) + "/journeys/MDT/LoggedOnMDT";
            // The same body fields are copied in the trailer-keyed variant below, so a field added
            // to MultiJourneyLogonBody needs mapping in both places.
            var requestObject = new MultiJourneyLogonBody
            {
                Device = journeyLogon.Device,
                Tractor = new Tractor { Id = journeyLogon.TractorId },
                CurrentJourneyId = journeyLogon.CurrentJourneyId,
                ExistingJourneyIDs = journeyLogon.ExistingJourneyIds,
                LogonTime = journeyLogon.LogonTime,
                RecentlyCompletedJourneyIDs = journeyLogon.RecentlyCompletedJourneyIds,
                ReturnExistingJourneys = journeyLogon.ReturnExistingJourneys,
                TrailerId = journeyLogon.TrailerId
            };

            return _requestMetaHelper.CreateRequest<MultiJourneyLogon, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Logon by route: the path is fixed, with "routeId" as a literal segment and no value, and
        /// the route id travels only in the body.
        /// </summary>
        public IRequestMeta<MultiJourneyLogon, BadRequest> CreateJourneyLogonByRouteIdRequestMeta(JourneyLogon journeyLogon)
        {
            var url = _baseSvcUrl + "/routeId/journeys/MDT/LoggedOnMDT";
            var requestObject = new JourneyLogonByRouteIdBody
            {
                Device = journeyLogon.Device,
                Driver = new Driver { Id = journeyLogon.DriverId },
                Tractor = new Tractor { Id = journeyLogon.TractorId },
                RouteId = journeyLogon.RouteId,
                Trailer = journeyLogon.TrailerId,
                LogonTime = journeyLogon.LogonTime,
            };

            return _requestMetaHelper.CreateRequest<MultiJourneyLogon, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Thin public entry that fixes the logon action segment to "LoggedOnMDT" and defers to the
        /// private overload below.
        /// </summary>
        public IRequestMeta<JourneyLogonResponse, BadRequest> CreateJourneyLogonByJourneyIdRequestMeta(JourneyLogon journeyLogon)
        {
            return CreateJourneyLogonByJourneyIdRequestMeta(journeyLogon, "LoggedOnMDT");
        }

        public IRequestMeta<JourneyLogonResponse, BadRequest> CreateUnplannedJourneyLogon(JourneyLogon journeyLogon)
        {
            // The same body, for a journey that was not planned for the driver.
            return CreateJourneyLogonByJourneyIdRequestMeta(journeyLogon, "UnplannedLoggedOnMDT");
        }

        /// <summary>
        /// Shared by the planned and unplanned journey logons; the only difference between them is
        /// the last path segment passed in as logon.
        /// </summary>
        private IRequestMeta<JourneyLogonResponse, BadRequest> CreateJourneyLogonByJourneyIdRequestMeta(JourneyLogon journeyLogon, string logon)
        {
            // JourneyId is converted to text for the path and again for the body, so both carry
            // the same value; with journey 42 and logon "LoggedOnMDT" the path ends
            // "/journey/42/MDT/LoggedOnMDT".
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyLogon.JourneyId.ToString()) + "/MDT/" + logon;
            var requestObject = new JourneyLogonByJourneyIdBody
            {
                Device = journeyLogon.Device,
                Driver = new Driver { Id = journeyLogon.DriverId },
                Tractor = new Tractor { Id = journeyLogon.TractorId },
                JourneyId = journeyLogon.JourneyId.ToString(),
                TrailerId = journeyLogon.TrailerId,
                LogonTime = journeyLogon.LogonTime
            };

            return _requestMetaHelper.CreateRequest<JourneyLogonResponse, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Looks up a haulier id for a PIN and expects an int back.
        /// </summary>
        public IRequestMeta<int, BadRequest> CreateRequestHaulierIdRequestMeta(string haulierPin)
        {
            var url = _baseSvcUrl + "/haulierid/" + Uri.EscapeDataString(haulierPin);
            // Unlike the other methods, the body is not a body object but the PIN itself run
            // through Serializer, so the PIN appears both in the path and as the serialized body.
            var body = new Serializer().SerializeObject(haulierPin);

            return _requestMetaHelper.CreateRequest<int, BadRequest>(url, body, Method.Post);
        }
        
        /// <summary>
        /// Requests a driver tag string; the haulier id goes in both the path and the body, while
        /// the route id goes only in the body.
        /// </summary>
        public IRequestMeta<string, BadRequest> CreateRequestDriverTagRequestMeta(string routeId, string haulierId)
        {
            var url = _baseSvcUrl + "/driverTag/haulierId/" + Uri.EscapeDataString(haulierId);
            var requestObject = new RequestDriverTagBody { RouteId = routeId, HaulierId = haulierId };

            return _requestMetaHelper.CreateRequest<string, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Trailer-keyed counterpart of the driver multi-journey logon; the trailer id is used in
        /// the path and also copied into the body, and a null TrailerId fails in EscapeDataString.
        /// </summary>
        public IRequestMeta<MultiJourneyLogon, BadRequest> CreateMultiJourneyLogonByTrailerRequestMeta(JourneyLogon journeyLogon)
        {
            var url = _baseSvcUrl + "/trailer/" + Uri.EscapeDataString(journeyLogon.TrailerId) + "/journeys/MDT/LoggedOnMDT";
            var requestObject = new MultiJourneyLogonBody
            {
                Device = journeyLogon.Device,
                Tractor = new Tractor { Id = journeyLogon.TractorId },
                CurrentJourneyId = journeyLogon.CurrentJourneyId,
                ExistingJourneyIDs = journeyLogon.ExistingJourneyIds,
                LogonTime = journeyLogon.LogonTime,
                RecentlyCompletedJourneyIDs = journeyLogon.RecentlyCompletedJourneyIds,
                ReturnExistingJourneys = journeyLogon.ReturnExistingJourneys,
                TrailerId = journeyLogon.TrailerId
            };

            return _requestMetaHelper.CreateRequest<MultiJourneyLogon, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Sends a system event with PUT rather than POST; rule and journey ids go only in the
        /// path, the event details only in the body, and the success type is object since no result
        /// is read.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateSendSystemEventRequestMeta(SystemEvent systemEvent)
        {
            var url = _baseSvcUrl + "/rule/" + Uri.EscapeDataString(systemEvent.RuleId) + "/journey/" +Uri.EscapeDataString( systemEvent.JourneyId) + "/sendSystemEvent";
            var requestObject = new SendSystemEventBody
            {
                DisplayName = systemEvent.DisplayName,
                DriverDisplayName = systemEvent.DriverDisplayName,
                EventDateTime = systemEvent.EventDateTime,
                EventInfo1 = systemEvent.EventInfo1,
                EventInfo2 = systemEvent.EventInfo2,
                JourneyDropId = systemEvent.JourneyDropId,
                Source = systemEvent.Source
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Put);
        }

        /// <summary>
        /// Registers a device; deviceId is placed in both the path and the body.
        /// </summary>
        public IRequestMeta<AddDeviceResponse, BadRequest> CreateAddDeviceRequestMeta(string deviceId, UserLogonDevice device)
        {
            var url = _baseSvcUrl + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new AddDeviceBody
            {
                DeviceId = deviceId,
                Device = device
            };

            return _requestMetaHelper.CreateRequest<AddDeviceResponse, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Full proof-of-delivery/collection for one site visit; every argument maps one-to-one
        /// onto a PodPocForSiteBody field, with the parameter locationChangedProposed feeding
        /// LocationChangeProposed. Device times are passed separately from ata/atd here, unlike the
        /// short overload below. The last three parameters default to false when left out.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreatePodPocForSiteRequestMeta(string journeyId, string journeyDropId, JourneyActivateDevice device, DateTime ata, DateTime atd, int actualCallSequence, Clause clause, IList<PodPocConsignment> consignments, string loadingAuthorisationCode, DateTime deviceAta, DateTime deviceAtd, string signatory, string signature, IList<string> images, int? vehiclesGrossWeight, Clause lateArrivalClause, PodPocJourneySiteInfo journeySiteInfo, string pdfEmailAddress, Clause earlyArrivalClause, Clause lateConsignmentClause, Clause earlyConsignmentClause, int? sourceType, bool? locationChangedProposed = false, bool isRevisit = false, bool consignmentImagesSentSeparately = false)
        {
            // Path is /journey/{journeyId}/siteVisit/{journeyDropId}/MDT/PODPOC, the same path the
            // short overload builds.
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/siteVisit/" + Uri.EscapeDataString(journeyDropId) + "/MDT/PODPOC";
            var requestObject = new PodPocForSiteBody
            {
                Device = device,
                Clause = clause,
                Ata = ata,
                Consignments = consignments,
                ActualCallSequence = actualCallSequence,
                DeviceAta = deviceAta,
                DeviceAtd = deviceAtd,
                Atd = atd,
                ConsignmentImagesSentSeparately = consignmentImagesSentSeparately,
                EarlyArrivalClause = earlyArrivalClause,
                EarlyConsignmentClause = earlyConsignmentClause,
                Images = images,
                IsRevisit = isRevisit,
                JourneySiteInfo = journeySiteInfo,
                LateArrivalClause = lateArrivalClause,
                LateConsignmentClause = lateConsignmentClause,
                LoadingAuthorisationCode = loadingAuthorisationCode,
                LocationChangeProposed = locationChangedProposed,
                PdfEmailAddress = pdfEmailAddress,
                Signatory = signatory,
                Signature = signature,
                VehiclesGrossWeight = vehiclesGrossWeight,
                SourceType = sourceType
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Post);
        }

        /// <summary>
        /// Short PodPoc overload for callers holding only a device id: it wraps that id in a
        /// JourneyActivateDevice and leaves clauses, images, site info and the other optional body
        /// fields at their defaults.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreatePodPocForSiteRequestMeta(string journeyId, string journeyDropId, string deviceId, DateTime ata, DateTime atd, int actualCallSequence, IList<PodPocConsignment> consignments, string signatory, string signature, int? sourceType, Clause clause = null)
        {
            var requestUri = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/siteVisit/" + Uri.EscapeDataString(journeyDropId) + "/MDT/PODPOC";

            var device = new JourneyActivateDevice
            {
                Id = deviceId
            };

            var requestBody = new PodPocForSiteBody
            {
                Device = device,
                Clause = clause,
                Ata = ata,
                Consignments = consignments,
                ActualCallSequence = actualCallSequence,
                DeviceAta = ata,
                DeviceAtd = atd,
                Atd = atd,
                Signatory = signatory,
                Signature = signature,
                SourceType = sourceType
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(requestUri, requestBody,Method.Post);
        }

        /// <summary>
        /// Card logoff uses DELETE on the same path the card logon POSTs to, with the logoff time
        /// and an optional replacement card id in the body.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateLogDriverCardOffDeviceRequestMeta(string driverCardId, string deviceId, DateTime dateTime, string newDriverCardId)
        {
            var url = _baseSvcUrl + "/drivercard/" + Uri.EscapeDataString(driverCardId) + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new LogOffDeviceBody
            {
                DateTime = dateTime,
                NewDriverCardId = newDriverCardId
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Delete);
        }

        /// <summary>
        /// Reports arrival at a site visit; latitude and longitude are nullable, so a fix without
        /// position sends nulls.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateArriveAtSiteRequestMeta(string journeyId, string journeyDropId, JourneyDevice device, DateTime ata, DateTime deviceAta, string barcodeNoReadRef, double? latitude, double? longitude)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/siteVisit/" + Uri.EscapeDataString(journeyDropId) + "/MDT/arrival";
            var requestObject = new ArriveAtSiteBody
            {
                Device = device,
                Ata = ata,
                DeviceAta = deviceAta,
                BarcodeNoReadRef = barcodeNoReadRef,
                Latitude = latitude,
                Longitude = longitude
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Post);
        }

        /// <summary>
        /// Starts a calendar entry for a driver; the body is the same CalendarEntryBody wrapper
        /// used by the add method below, only the last path segment differs.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateStartCalendarEntryRequestMeta(string driverId, CalendarEntry calendarEntry)
        {
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(driverId) + "/startCalendarEntry";
            var requestObject = new CalendarEntryBody
            {
                CalendarEntry = calendarEntry
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Post);
        }

        /// <summary>
        /// Adds a calendar entry rather than starting one, via the "calendarEntries" segment.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateAddCalendarEntryRequestMeta(string driverId, CalendarEntry calendarEntry)
        {
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(driverId) + "/calendarEntries";
            var requestObject = new CalendarEntryBody
            {
                CalendarEntry = calendarEntry
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Marks a site visit as the next one en route, with the event time in the body.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateSetAsNextSiteRequestMeta(string journeyId, string journeyDropId, JourneyDevice device, DateTime eventTime)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/siteVisit/" + Uri.EscapeDataString(journeyDropId) + "/MDT/enroute";
            var requestObject = new SetAsNextSiteBody
            {
                Device = device,
                EventTime = eventTime
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Post);
        }

        /// <summary>
        /// Full journey completion; device times are given separately from ata/atd and the vehicle
        /// and debrief clause items are included.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateCompleteJourneyRequestMeta(string journeyId, JourneyDevice device, DateTime ata, DateTime atd, int actualCallSequence, CompleteJourneySiteVisit siteVisit,
            CompleteJourneyVehicle vehicle, DateTime deviceAta, DateTime deviceAtd, IList<DebriefClauseItem> debriefClauseItems)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/MDT/completion";
            var requestObject = new CompleteJourneyBody
            {
                Device = device,
                Vehicle = vehicle,
                SiteVisit = siteVisit,
                Ata = ata,
                Atd = atd,
                ActualCallSequence = actualCallSequence,
                DebriefClauseItems = debriefClauseItems,
                DeviceAta = deviceAta,
                DeviceAtd = deviceAtd
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Post);
        }

        /// <summary>
        /// Short completion overload: builds the device from its id and leaves Vehicle,
        /// DebriefClauseItems, DeviceAta and DeviceAtd at their defaults, unlike the short PodPoc
        /// overload which copies ata and atd into the device times.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateCompleteJourneyRequestMeta(string journeyId, string deviceId, DateTime ata, DateTime atd, int actualCallSequence, CompleteJourneySiteVisit siteVisit)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/MDT/completion";

            var requestObject = new CompleteJourneyBody
            {
                Device = new JourneyDevice { Id = deviceId },
                SiteVisit = siteVisit,
                Ata = ata,
                Atd = atd,
                ActualCallSequence = actualCallSequence
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Post);
        }

        /// <summary>
        /// GET request with no body; the device id is the first segment after the prefix and the
        /// driver goes in the query.
        /// </summary>
        public IRequestMeta<Message, BadRequest> CreateGetAllMessagesRequestMeta(string driverId, string deviceId)
        {
            // With device "D7" and driver "X1" the URL ends "/D7/allMessages?driver=X1".
            var url = _baseSvcUrl + "/" + Uri.EscapeDataString(deviceId) + "/allMessages?driver=" + Uri.EscapeDataString(driverId);

            return _requestMetaHelper.CreateRequest<Message, BadRequest>(url, Method.Get);
        }

        /// <summary>
        /// Fetches one journey update as a Journey with GET.
        /// </summary>
        public IRequestMeta<Journey, BadRequest> CreateGetJourneyUpdateRequestMeta(string journeyId, string updateId)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/update/" + Uri.EscapeDataString(updateId);

            return _requestMetaHelper.CreateRequest<Journey, BadRequest>(url, Method.Get);
        }

        /// <summary>
        /// The update status calls share the path /journey/{journeyId}/update/{updateId} and use
        /// PUT, differing in the final segment: "received" here, "acknowledged" and "failed" below.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateMarkJourneyUpdateReceivedRequestMeta(string journeyId, string updateId, DateTime receivedTime)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/update/" + Uri.EscapeDataString(updateId) + "/received";
            var requestObject = new MarkJourneyUpdateReceivedBody
            {
                ReceivedTime = receivedTime
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Put);
        }

        public IRequestMeta<object, BadRequest> CreateAcknowledgeJourneyUpdateRequestMeta(string journeyId, string updateId, DateTime acknowledgedTime)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/update/" + Uri.EscapeDataString(updateId) + "/acknowledged";
            var requestObject = new AcknowledgeJourneyUpdateBody
            {
                AcknowledgedTime = acknowledgedTime
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Put);
        }

        /// <summary>
        /// Marks an update as failed and adds the drop id and site name to the body alongside the
        /// received time.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateFailLateJourneyUpdateRequestMeta(string journeyId, string updateId, DateTime receivedTime, string journeyDropId, string siteName)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/update/" + Uri.EscapeDataString(updateId) + "/failed";
            var requestObject = new FailedJourneyUpdateBody
            {
                ReceivedTime = receivedTime,
                JourneyDropId = journeyDropId,
                SiteName = siteName
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject,Method.Put);
        }

        /// <summary>
        /// Driver-id logoff: DELETE on the same /driver/{id}/device/{id} path the driver-id logon
        /// POSTs to, with the same LogOffDeviceBody as the card and PIN logoffs.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateSmartPodLogOffDeviceRequestMeta(string driverId, string deviceId, DateTime dateTime, string newDriverCardId)
        {
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(driverId) + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new LogOffDeviceBody
            {
                DateTime = dateTime,
                NewDriverCardId = newDriverCardId
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Delete);
        }

        /// <summary>
        /// Resets a journey by sending DELETE to the same /journey/{id}/MDT/LoggedOnMDT path the
        /// by-journey logon POSTs to; the parameter justLoggedOff fills the body field JustLogOff.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateResetJourneyRequestMeta(string journeyId, JourneyDevice device, DateTime dateTime, bool justLoggedOff, bool journeyPreviouslyPaused = false)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/MDT/LoggedOnMDT";
            var requestObject = new ResetJourneyBody
            {
                Device = device,
                DateTime = dateTime,
                JustLogOff = justLoggedOff,
                JourneyPreviouslyPaused = journeyPreviouslyPaused
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Delete);
        }

        /// <summary>
        /// PIN logoff: DELETE on the same /driverPIN/{pin}/device/{id} path the PIN logon POSTs to.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateDriverPinLogOffDeviceRequestMeta(string driverPin, string deviceId, DateTime dateTime, string newDriverCardId)
        {
            var url = _baseSvcUrl + "/driverPIN/" + Uri.EscapeDataString(driverPin) + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new LogOffDeviceBody
            {
                DateTime = dateTime,
                NewDriverCardId = newDriverCardId
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Delete);
        }

        /// <summary>
        /// Common step for both activation methods: the caller builds the body subtype with its own
        /// times, and this method sets Device and Vehicle on that object before building the POST
        /// to /journey/{id}/MDT/activation.
        /// </summary>
        private IRequestMeta<object, BadRequest> CreateJourneyActivateRequestMeta(string journeyId, JourneyActivateBody requestBody, string deviceId, int? odometerInMetres)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/MDT/activation";

            // Overwrites any Device or Vehicle already on the body passed in, so callers should
            // set only their own time fields.
            requestBody.Device = new JourneyActivateDevice
            {
                Id = deviceId
            };

            // A Vehicle is always attached even when odometerInMetres is null, so the body then
            // carries a vehicle with a null odometer.
            requestBody.Vehicle = new JourneyActivateVehicle
            {
                OdometerInMetres = odometerInMetres
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestBody,Method.Post);
        }

        /// <summary>
        /// Activation before leaving the first site; only the activation time is set here and the
        /// shared helper adds device and vehicle.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateJourneyActivateBeforeDepartureOfFirstSiteVisitRequestMeta(string journeyId, string deviceId, DateTime activationTimeUtc, int? odometerInMetres = null)
        {
            var requestBody = new JourneyActivateBeforeDepartureOfFirstSiteVisit
            {
                ActivationTimeUtc = activationTimeUtc
            };

            return CreateJourneyActivateRequestMeta(journeyId, requestBody, deviceId, odometerInMetres);
        }

        /// <summary>
        /// Activation at departure from the first site; atdUtc is used for both AtdUtc and
        /// DeviceAtdUtc since only one time is given.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateJourneyActivateOnDepartureOfFirstSiteVisitRequestMeta(string journeyId, string deviceId, DateTime atdUtc, int? odometerInMetres = null)
        {
            var requestBody = new JourneyActivateOnDepartureOfFirstSiteVisit
            {
                AtdUtc = atdUtc,
                DeviceAtdUtc = atdUtc
            };

            return CreateJourneyActivateRequestMeta(journeyId, requestBody, deviceId, odometerInMetres);
        }

        /// <summary>
        /// Uploads a device log as raw bytes: the stream is the body and the content type is set to
        /// octet-stream instead of the default used by the other methods.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateUploadDeviceLogMeta(System.IO.Stream fileContents, string deviceId, string subject)
        {
            // Subject is escaped into the query, so a subject with spaces or "&" stays one value;
            // a null subject throws in EscapeDataString.
            var url = _baseSvcUrl + "/device/" + Uri.EscapeDataString(deviceId) + "/uploadLog?subject=" + Uri.EscapeDataString(subject);

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, fileContents, Method.Put, ContentType.OctetStream);
        }

        /// <summary>
        /// Suspends a journey; pauseJourney is nullable so it can be left unset, and
        /// removeDeviceResourceOnly defaults to false.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateSuspendJourneyRequestMeta(string journeyId, JourneyActivateDevice device, DateTime deviceTime, string newDriverCardId, bool? pauseJourney, double? latitude, double? longitude, bool removeDeviceResourceOnly = false)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/MDT/suspension";

            var requestObject = new SuspendJourneyBody
            {
                Device = device,
                DeviceTime = deviceTime,
                NewDriverCardId = newDriverCardId,
                PauseJourney = pauseJourney,
                Latitude = latitude,
                Longitude = longitude,
                RemoveDeviceResourceOnly = removeDeviceResourceOnly
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Resumes a suspended journey; the body property keeps its lower-case name resumeDateTime.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateResumeJourneyRequestMeta(string journeyId, JourneyActivateDevice device, DateTime resumeDateTime)
        {
            var url = _baseSvcUrl + "/journey/" + Uri.EscapeDataString(journeyId) + "/MDT/resumeJourney";

            var requestObject = new ResumeJourneyBody
            {
                Device = device,
                resumeDateTime = resumeDateTime
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Sends a tracked event for a vehicle with PUT, wrapped in a ProcessTrackedEventBody.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateProcessTrackedEventMeta(string vehicleId, TrackedEvent trackedEvent)
        {
            var url = _baseSvcUrl + "/vehicle/" + Uri.EscapeDataString(vehicleId) + "/trackedEvents";
            var requestObject = new ProcessTrackedEventBody { TrackedEvent = trackedEvent };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Put);
        }

        /// <summary>
        /// Posts consignment images to a fixed path with PUT; the images are wrapped in a
        /// ConsignmentImagesWrapper rather than sent directly.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateAddConsignmentImagesRequestMeta(ConsignmentImages consignmentImages)
        {
            var url = _baseSvcUrl + "/consignment/images";

            var consignmentImagesWrapper = new ConsignmentImagesWrapper<ConsignmentImages>(consignmentImages);

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, consignmentImagesWrapper, Method.Put);
        }

        /// <summary>
        /// GET for the driver's next planned journey; the device is passed in the query as a small
        /// object-like text rather than a plain id.
        /// </summary>
        public IRequestMeta<JourneyHolder, BadRequest> CreateIdentifyNextPlannedJourneyRequestMeta(string driverId, string deviceId)
        {
            // With deviceId "D7" this yields the text { ID: "D7" }, which is appended after
            // "device=" in the URL.
            var device = "{ ID: \"" + deviceId + "\" }";
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(driverId) + "/nextPlannedJourney?device=" + device;

            return _requestMetaHelper.CreateRequest<JourneyHolder, BadRequest>(url, Method.Get);
        }

        /// <summary>
        /// Creates a card payment request for a site visit with PUT and expects a
        /// CreateCardPaymentResponse back.
        /// </summary>
        public IRequestMeta<CreateCardPaymentResponse, BadRequest> CreateCardPaymentRequest(string routeId,
                                                                                            string journeyId,
                                                                                            string journeyDropId,
                                                                                            string currencyCode,
                                                                                            decimal amountToPay,
                                                                                            int? paymentCardTokenId)
        {
            // journeyId and journeyDropId appear both in this path and in the body below.
            var url = _baseSvcUrl + "/journey/" + journeyId + "/siteVisit/" + journeyDropId + "/createCardPaymentRequest";

            // paymentCardTokenId is nullable, so a payment without a stored card sends a null
            // token id.
            var requestBody = new CreateCardPaymentRequestBody
            {
                RouteId = routeId,
                JourneyId = journeyId,
                JourneyDropId = journeyDropId,
                CurrencyCode = currencyCode,
                AmountToPay = amountToPay,
                PaymentCardTokenId = paymentCardTokenId
            };

            return _requestMetaHelper.CreateRequest<CreateCardPaymentResponse, BadRequest>(url, requestBody, Method.Put);
        }

        /// <summary>
        /// Asks the service to validate a payment success URL; the URL goes only in the body, never
        /// in the path.
        /// </summary>
        public IRequestMeta<ValidateCardPaymentSuccessUrlResponse, BadRequest> ValidateCardPaymentSuccessUrl(string successUrl)
        {
            var url = _baseSvcUrl + "/validateCardPaymentSuccessUrl";

            var requestBody = new ValidateCardPaymentSuccessUrlBody
            {
                Url = successUrl
            };

            return _requestMetaHelper.CreateRequest<ValidateCardPaymentSuccessUrlResponse, BadRequest>(url, requestBody, Method.Put);
        }

        /// <summary>
        /// Records trailer seals; journeyId is an int while journeyDropId may be null, and
        /// signatory and signature default to null.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateInsertTrailerSealsMeta(string trailerId, int journeyId, DateTime sealCaptureDateUtc, TrailerSeals trailerSeals, int? journeyDropId, string signatory = null, string signature = null)
        {
            var url = _baseSvcUrl + "/trailer/" + trailerId + "/insertSeals";
            // TrailerSeals here is the ResponseObjects type, picked by the alias at the top of the
            // file.
            var requestObject = new InsertTrailerSealsBody()
            {
                JourneyId = journeyId,
                SealCaptureDateUtc = sealCaptureDateUtc,
                TrailerSeals = trailerSeals,
                JourneyDropId = journeyDropId,
                Signatory = signatory,
                Signature = signature
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Records a clause against trailer seals; it carries two drop ids, the nullable current
        /// one and the required id of the drop where the seal was captured.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateInsertTrailerSealsClauseMeta(string trailerId, int journeyId, DateTime sealClauseCapturedDateUtc, Clause trailerSealsClause, int? journeyDropId, int journeyDropIdForCapturedSeal, string signatory, string signature)
        {
            var url = _baseSvcUrl + "/trailer/" + trailerId + "/insertSealsClause";
            var requestObject = new InsertTrailerSealsClauseBody()
            {
                JourneyId = journeyId,
                SealClauseCapturedDateUtc = sealClauseCapturedDateUtc,
                TrailerSealsClause = trailerSealsClause,
                JourneyDropId = journeyDropId,
                JourneyDropIdForCapturedSeal = journeyDropIdForCapturedSeal,
                Signatory = signatory,
                Signature = signature
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Card logon sends only the device in the body, with no vehicle, unlike the driver-id
        /// logon.
        /// </summary>
        public IRequestMeta<RwsLogon, BadRequest> CreateDriverCardLogOnToDevice(string driverCardId, string deviceId, UserLogonDevice userLogonDevice)
        {
            // Logon POSTs to the same drivercard path that the card logoff DELETEs.
            var url = _baseSvcUrl + "/drivercard/" + Uri.EscapeDataString(driverCardId) + "/device/" + Uri.EscapeDataString(deviceId);
            var requestObject = new LogonToDeviceBody
            {
                Device = userLogonDevice
            };
            // Header value "DriverCard" tells the service the path holds a card id.
            var headers = new Dictionary<string, string> { { "LogonType", "DriverCard" } };

            return _requestMetaHelper.CreateRequest<RwsLogon, BadRequest>(url, requestObject, Method.Post, headers);
        }

        /// <summary>
        /// Fetches a vehicle resource by id with GET.
        /// </summary>
        public IRequestMeta<Resource, BadRequest> CreateGetVehicleRequestMeta(string vehicleId)
        {
            var url = _baseSvcUrl + "/vehicle/" + Uri.EscapeDataString(vehicleId);

            return _requestMetaHelper.CreateRequest<Resource, BadRequest>(url, Method.Get);
        }

        /// <summary>
        /// Lists journeys a driver may take, capped by maxNumberOfJourneys, which goes into the
        /// query unescaped as an int.
        /// </summary>
        public IRequestMeta<AvailableJourneys, BadRequest> CreateGetAvailableJourneys(string driverId, string tractorId, int maxNumberOfJourneys)
        {
            // The tractor is optional and is left out of the query string when not given.
            var url = _baseSvcUrl + "/driver/" + Uri.EscapeDataString(driverId) + "/availableJourneys?maxNumberOfJourneys=" + maxNumberOfJourneys;
            // With driver "D1", max 5 and tractor "T9" the URL ends
            // "/driver/D1/availableJourneys?maxNumberOfJourneys=5&tractorId=T9"; an empty tractor
            // gives the URL without "&tractorId".
            if (!string.IsNullOrEmpty(tractorId))
            {
                url += "&tractorId=" + Uri.EscapeDataString(tractorId);
            }

            return _requestMetaHelper.CreateRequest<AvailableJourneys, BadRequest>(url, Method.Get);
        }

        /// <summary>
        /// Drops a trailer; tractor, journey and position go in the body, and journeyId, latitude
        /// and longitude are nullable.
        /// </summary>
        public IRequestMeta<object, BadRequest> CreateTrailerDropRequest(string trailerId, string tractorId, int? journeyId, double? latitude, double? longitude)
        {
            var url = _baseSvcUrl + "/trailer/" + Uri.EscapeDataString(trailerId) + "/drop";
            var requestObject = new TrailerDropRequestBody
            {
                TractorId = tractorId,
                JourneyId = journeyId,
                Latitude = latitude,
                Longitude = longitude
            };

            return _requestMetaHelper.CreateRequest<object, BadRequest>(url, requestObject, Method.Post);
        }

        /// <summary>
        /// Unlike the other methods, the caller builds the body, and it is passed through
        /// unchanged.
        /// </summary>
        public IRequestMeta<Resource, BadRequest> CreateTrailerPickupRequest(string trailerId, TrailerPickupRequestBody trailerPickupRequestBody)
        {
            // Returns the trailer picked up, with its profile and seals.
            var url = _baseSvcUrl + "/trailer/" + Uri.EscapeDataString(trailerId) + "/pickup";

            return _requestMetaHelper.CreateRequest<Resource, BadRequest>(url, trailerPickupRequestBody, Method.Post);
        }
    }
}
