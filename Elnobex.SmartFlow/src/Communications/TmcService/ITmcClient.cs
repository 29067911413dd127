/*
 * Contract for calls to the TMC service covering device registration, driver logon and logoff,
 * journey logon, activation, suspension, resumption, reset and completion, site arrival and proof
 * of delivery or collection, calendar entries, messages, device logs, tracked events, haulier
 * lookups, consignment images, trailer seals, journey updates, trailer drop and pickup, and
 * available journeys. Every member is asynchronous. The TrailerSeals alias fixes that name to the
 * response objects type.
 */
using System;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Communications.TmcService.Data;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using TrailerSeals = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TrailerSeals;

namespace Elnobex.SmartFlow.Communications.TmcService
{
    public interface ITmcClient
    {
        /// <summary>
        /// Device registration is the only call here that takes a target URL.
        /// </summary>
        Task<AddDeviceResponse> AddDeviceToSystem(string url, string deviceId, UserLogonDevice device);

	    Task SendSystemEvent(SystemEvent systemEvent);

        /// <summary>
        /// Three logon routes, by PIN, driver card, or username and password, all return an
        /// RwsLogon; only the PIN route takes a subcontractor flag.
        /// </summary>
        Task<RwsLogon> PerformLogonByPin(string pin, string deviceId, UserLogonDevice device, bool subContractor);

        Task<RwsLogon> PerformLogonByDriverCard(string driverCardId, string deviceId, UserLogonDevice device);
        
        Task<RwsLogon> PerformLogonByUsername(string username, string password, string deviceId, UserLogonDevice device);

        Task PerformLogOff(string username, string deviceId);

        /// <summary>
        /// The plain and route id journey logons return a MultiJourneyLogon, while the journey id
        /// and unplanned logons return a single JourneyLogonResponse.
        /// </summary>
        Task<MultiJourneyLogon> PerformJourneyLogOn(JourneyLogon journeyLogon);

        Task<MultiJourneyLogon> PerformJourneyLogonByRouteId(JourneyLogon journeyLogon);

        Task<JourneyLogonResponse> PerformJourneyLogonByJourneyId(JourneyLogon journeyLogon);

	    Task<Resource> GetVehicleAsync(string vehicleId);

        Task<JourneyLogonResponse> PerformUnplannedJourneyLogon(JourneyLogon journeyLogon);

        Task SendCalendarEntryStart(string driverId, CalendarEntry calendarEntry);

        Task SendCalendarEntryImport(string driverId, CalendarEntry calendarEntry);

        /// <summary>
        /// Activation returns a bool and takes a UTC time named atdUtc.
        /// </summary>
        Task<bool> SendJourneyActivation(string journeyId, string deviceId, DateTime atdUtc);
        
        /// <summary>
        /// justLoggedOff must be given; journeyPreviouslyPaused defaults to false.
        /// </summary>
        Task ResetJourney(string journeyId, JourneyDevice device, DateTime dateTime, bool justLoggedOff, bool journeyPreviouslyPaused = false);
       
        Task SetAsNextSite(string journeyId, string journeyDropId, JourneyDevice device, DateTime eventTime);

        /// <summary>
        /// Takes two arrival times, ata and deviceAta, together with a barcode no-read reference
        /// and a location.
        /// </summary>
        Task SendSiteArrival(string journeyId, string journeyDropId, JourneyDevice device, DateTime ata, DateTime deviceAta, string barcodeNoReadRef, Location location);

        /// <summary>
        /// Two overloads: the longer one adds nullable isRevisit and
        /// consignmentImagesSentSeparately flags, and sourceType is nullable in both.
        /// </summary>
        Task SendPodPocForSite(string journeyId, string journeyDropId, string deviceId, PodPocForSite podPocForSite, int? sourceType);

        Task SendPodPocForSite(string journeyId, string journeyDropId, string deviceId, PodPocForSite podPocForSite, int? sourceType, bool? isRevisit, bool? consignmentImagesSentSeparately);

        /// <summary>
        /// Completion takes both ata and atd, the actual call sequence and a site visit.
        /// </summary>
        Task CompleteJourney(string journeyId, string deviceId, DateTime ata, DateTime atd, int actualCallSequence, CompleteJourneySiteVisit siteVisit);

        /// <summary>
        /// journeyId defaults to the int 0 here, while the journey update calls below default
        /// currentJourneyId to the string "0".
        /// </summary>
        Task<Message> GetAllMessages(string driverId, string deviceId, int journeyId = 0);

        Task UploadDeviceLog(System.IO.Stream fileContent, string deviceId, string subject);

	    Task SendProcessTrackedEvent(string vehicleId, TrackedEvent trackedEvent);

	    /// <summary>
	    /// The haulier id comes back as an int, while RequestDriverTag takes haulierId as a string.
	    /// </summary>
	    Task<int> RequestHaulierId(string haulierPin);

        Task<string> RequestDriverTag(string routeId, string haulierId);

	    Task AddConsignmentImages(ConsignmentImages consignmentImages);

        /// <summary>
        /// The pause flag and coordinates are nullable; removeDeviceResourceOnly defaults to false.
        /// </summary>
        Task SuspendJourney(string journeyId, JourneyActivateDevice device, DateTime deviceTime, string newDriverCardId, bool? pauseJourney, double? latitude, double? longitude, bool removeDeviceResourceOnly = false);

        Task ResumeJourney(string journeyId, JourneyActivateDevice device, DateTime resumeDateTime);

        Task<JourneyHolder> IdentifyNextPlannedJourney(string driverId, string deviceId);

	    /// <summary>
	    /// Seal insertion takes journeyId and journeyDropId as int, unlike the string ids used by
	    /// the journey calls above.
	    /// </summary>
	    Task InsertTrailerSealsAsync(string trailerId, int journeyId, DateTime sealCaptureDateUtc, TrailerSeals trailerSeals,
			int journeyDropId, string signatory, string signature);

	    /// <summary>
	    /// The clause variant carries a second drop id, journeyDropIdForCapturedSeal, besides the
	    /// drop it is recorded at.
	    /// </summary>
	    Task InsertTrailerSealsClauseAsync(string trailerId, int journeyId, DateTime sealClauseCapturedDateUtc, Clause trailerSealsClause,
			int journeyDropId, int journeyDropIdForCapturedSeal, string signatory, string signature);

	    /// <summary>
	    /// Journey update calls are keyed by journeyId and updateId: fetch, mark received,
	    /// acknowledge, or fail with a drop id and site name.
	    /// </summary>
	    Task<Journey> GetJourneyUpdate(string journeyId, string updateId, string currentJourneyId = "0");
	    Task MarkJourneyUpdateReceived(string journeyId, string updateId, DateTime receivedTime, string currentJourneyId = "0");
		Task AcknowledgeJourneyUpdate(string journeyId, string updateId, DateTime acknowledgedTime);
		Task FailJourneyUpdate(string journeyId, string updateId, DateTime receivedTime, string journeyDropId, string siteName);

		/// <summary>
		/// Trailer drop takes a nullable journey and coordinates; pickup returns a Resource.
		/// </summary>
		Task TrailerDropAsync(string trailerId, string tractorId, int? journeyId, double? latitude, double? longitude);

		Task<Resource> TrailerPickupAsync(string trailerId, TrailerPickupRequestBody trailerPickupRequestBody);

	    /// <summary>
	    /// maxNumberOfJourneys limits how many journeys are requested.
	    /// </summary>
	    Task<AvailableJourneys> GetAvailableJourneysAsync(string driverId, string tractorId, int maxNumberOfJourneys);
	}
}
