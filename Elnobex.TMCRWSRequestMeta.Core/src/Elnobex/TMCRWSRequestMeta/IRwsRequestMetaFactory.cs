using Elnobex.RequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using TrailerSeals = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TrailerSeals;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elnobex.TMCRWSRequestMeta
{
    /// <summary>
    ///     Factory for building <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" />
    /// </summary>
    public interface IRwsRequestMetaFactory
    {
        /// <summary>
        ///     Creates a <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the SmartPod LogonToDevice request
        /// </summary>
        /// <param name="driverId">The driver id</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="userLogonDevice">The device</param>
        /// <param name="vehicle">The vehicle</param>
        /// <returns>The SmartPod LogonToDevice <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<RwsLogon, BadRequest> CreateSmartPodLogOnToDeviceRequestMeta(string driverId, string deviceId, UserLogonDevice userLogonDevice, Vehicle vehicle);

        /// <summary>
        ///     Creates a <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the DriverPin LogonToDevice request
        /// </summary>
        /// <param name="driverPin">The driver pin</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="userLogonDevice">The device</param>
        /// <param name="vehicle">The vehicle</param>
        /// <returns>The DriverPin LogonToDevice <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<RwsLogon, BadRequest> CreateDriverPinLogOnToDeviceRequestMeta(string driverPin, string deviceId, UserLogonDevice userLogonDevice, Vehicle vehicle, int? sourceType);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the
        ///     MultiJourneyLogonForDriverId request
        /// </summary>
        /// <param name="journeyLogon">The journey logon details</param>
        /// <returns>The MultiJourneyLogonForDriverId <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<MultiJourneyLogon, BadRequest> CreateMultiJourneyLogonForDriverIdRequestMeta(JourneyLogon journeyLogon);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the MultiJourneyLogonForTrailer
        ///     request
        /// </summary>
        /// <param name="journeyLogon">The journey logon details</param>
        /// <returns>The MultiJourneyLogonForTrailer <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<MultiJourneyLogon, BadRequest> CreateMultiJourneyLogonByTrailerRequestMeta(JourneyLogon journeyLogon);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the SendSystemEvent request
        /// </summary>
        /// <param name="systemEvent">The system event</param>
        /// <returns>The SendSystemEvent <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateSendSystemEventRequestMeta(SystemEvent systemEvent);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the AddDevice request
        /// </summary>
        /// <param name="deviceId">The device id</param>
        /// <param name="device">The device</param>
        /// <returns>The AddDevice <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<AddDeviceResponse, BadRequest> CreateAddDeviceRequestMeta(string deviceId, UserLogonDevice device);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the PodPocForSite request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="journeyDropId">The journey drop id</param>
        /// <param name="device">The device</param>
        /// <param name="ata">The ata</param>
        /// <param name="atd">The atd</param>
        /// <param name="actualCallSequence">The actual call sequence</param>
        /// <param name="clause">The clause</param>
        /// <param name="consignments">The consignments</param>
        /// <param name="loadingAuthorisationCode">The loading authorisation code</param>
        /// <param name="deviceAta">The ata as recorded by the device</param>
        /// <param name="deviceAtd">The atd as recorded by the device</param>
        /// <param name="signatory">The signatory</param>
        /// <param name="signature">The signature</param>
        /// <param name="images">The images</param>
        /// <returns>The PodPocForSite <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreatePodPocForSiteRequestMeta(
            string journeyId,
            string journeyDropId,
            JourneyActivateDevice device,
            DateTime ata,
            DateTime atd,
            int actualCallSequence,
            Clause clause,
            IList<PodPocConsignment> consignments,
            string loadingAuthorisationCode,
            DateTime deviceAta,
            DateTime deviceAtd,
            string signatory,
            string signature,
            IList<string> images,
            int? vehiclesGrossWeight,
            Clause lateArrivalClause,
            PodPocJourneySiteInfo journeySiteInfo,
            string pdfEmailAddress,
            Clause earlyArrivalClause,
            Clause lateConsignmentClause,
            Clause earlyConsignmentClause,
            int? sourceType,
            bool? locationChangedProposed = false,
            bool isRevisit = false,
            bool consignmentImagesSentSeparately = false
            );

        /// <summary>
        /// This is a shorter PodPocForSite overload. It takes the device as an id string instead of
        /// a JourneyActivateDevice. It has no device-recorded ata or atd, images, loading
        /// authorisation code, weight or arrival clauses. The clause is optional and defaults to
        /// null, so it must stay the last parameter.
        /// </summary>
        IRequestMeta<object, BadRequest> CreatePodPocForSiteRequestMeta(
            string journeyId,
            string journeyDropId,
            string deviceId,
            DateTime ata,
            DateTime atd,
            int actualCallSequence,
            IList<PodPocConsignment> consignments,
            string signatory,
            string signature,
            int? sourceType,
            Clause clause = null
            );

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the LogDriverCardOff request
        /// </summary>
        /// <param name="driverCardId">The driver card id</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="dateTime">The date time to log the driver off for</param>
        /// <returns>The LogDriverCardOff <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateLogDriverCardOffDeviceRequestMeta(string driverCardId, string deviceId, DateTime dateTime, string newDriverCardId);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the ArriveAtSite request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="journeyDropId">The journey drop id</param>
        /// <param name="device">The device</param>
        /// <param name="ata">The ata</param>
        /// <param name="deviceAta">The ata as recorded by the device</param>
        /// <returns>The ArriveAtSite <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateArriveAtSiteRequestMeta(string journeyId, string journeyDropId, JourneyDevice device, DateTime ata, DateTime deviceAta, string barcodeNoReadRef, double? latitude, double? longitude);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the StartCalendarEntry request
        /// </summary>
        /// <param name="driverId">The driver id</param>
        /// <param name="calendarEntry">The calendar entry</param>
        /// <returns>The StartCalendarEntry <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateStartCalendarEntryRequestMeta(string driverId, CalendarEntry calendarEntry);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the AddCalendarEntry request
        /// </summary>
        /// <param name="driverId">The driver id</param>
        /// <param name="calendarEntry">The calendar entry</param>
        /// <returns>The AddCalendarEntry <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateAddCalendarEntryRequestMeta(string driverId, CalendarEntry calendarEntry);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the SetAsNextSite request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="journeyDropId">The journey drop id</param>
        /// <param name="device">The device</param>
        /// <param name="eventTime">The event time</param>
        /// <returns>The SetAsNextSite <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateSetAsNextSiteRequestMeta(string journeyId, string journeyDropId, JourneyDevice device, DateTime eventTime);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the CompleteJourney request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="device">The device</param>
        /// <param name="ata">The ata</param>
        /// <param name="atd">The atd</param>
        /// <param name="actualCallSequence">The actual call sequence</param>
        /// <param name="siteVisit">The site visit</param>
        /// <param name="vehicle">The vehicle</param>
        /// <param name="deviceAta">The ata as recorded by the device</param>
        /// <param name="deviceAtd">The atd as recorded by the device</param>
        /// <param name="debriefClauseItems">The debrief items</param>
        /// <returns>The CompleteJourney <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateCompleteJourneyRequestMeta(string journeyId, JourneyDevice device, DateTime ata, DateTime atd, int actualCallSequence, CompleteJourneySiteVisit siteVisit, CompleteJourneyVehicle vehicle, DateTime deviceAta, DateTime deviceAtd, IList<DebriefClauseItem> debriefClauseItems);

        /// <summary>
        /// This is a shorter CompleteJourney overload. It takes the device as an id string and has
        /// no vehicle, no device-recorded ata or atd, and no debrief clause items.
        /// </summary>
        IRequestMeta<object, BadRequest> CreateCompleteJourneyRequestMeta(string journeyId, string deviceId, DateTime ata, DateTime atd, int actualCallSequence, CompleteJourneySiteVisit siteVisit);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the GetAllMessages request
        /// </summary>
        /// <param name="driverId">The driver id</param>
        /// <param name="deviceId">The device id</param>
        /// <returns>The GetAllMessages <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<Message, BadRequest> CreateGetAllMessagesRequestMeta(string driverId, string deviceId);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the GetJourneyUpdate request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="updateId">The update id</param>
        /// <returns>The GetJourneyUpdate <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<Journey, BadRequest> CreateGetJourneyUpdateRequestMeta(string journeyId, string updateId);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the MarkJourneyUpdateReceived
        ///     request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="updateId">The update id</param>
        /// <param name="receivedTime">The time the update was received (in UTC)</param>
        /// <returns>The MarkJourneyUpdateReceived <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateMarkJourneyUpdateReceivedRequestMeta(string journeyId, string updateId, DateTime receivedTime);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the AcknowledgeJourneyUpdate request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="updateId">The update id</param>
        /// <param name="acknowledgedTime">The time the update was acknowledged</param>
        /// <returns>The AcknowledgeJourneyUpdate <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateAcknowledgeJourneyUpdateRequestMeta(string journeyId, string updateId, DateTime acknowledgedTime);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the FailLateJourneyUpdate request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="updateId">The update id</param>
        /// <param name="receivedTime">The time the update was received (in UTC)</param>
        /// <param name="journeyDropId">The journey drop id for site visit updates</param>
        /// <param name="siteName">The site name for site visit updates</param>
        /// <returns>The FailLateJourneyUpdate <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateFailLateJourneyUpdateRequestMeta(string journeyId, string updateId, DateTime receivedTime, string journeyDropId, string siteName);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the LogDriverCardOff request
        /// </summary>
        /// <param name="driverId">The driver id</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="dateTime">The date time to log the driver off for</param>
        /// <returns>The LogDriverCardOff <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateSmartPodLogOffDeviceRequestMeta(string driverId, string deviceId, DateTime dateTime, string newDriverCardId);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the ResetJourney request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="device">The device</param>
        /// <param name="dateTime">The date time</param>
        /// <returns>The ResetJourney <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateResetJourneyRequestMeta(string journeyId, JourneyDevice device, DateTime dateTime, bool justLoggedOff, bool journeyPreviouslyPaused = false);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the LogDriverCardOff request
        /// </summary>
        /// <param name="driverPin">The driver pin</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="dateTime">The date time to log the driver off for</param>
        /// <returns>The LogDriverCardOff <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateDriverPinLogOffDeviceRequestMeta(string driverPin, string deviceId, DateTime dateTime, string newDriverCardId);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the JourneyActivateBeforeDeparture
        ///     request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="activationTimeUtc">The activation time (in UTC), for start of driving.</param>
        /// <param name="odometerInMetres">The odometer in metres</param>
        /// <returns>The JourneyActivateBeforeDeparture <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateJourneyActivateBeforeDepartureOfFirstSiteVisitRequestMeta(string journeyId, string deviceId, DateTime activationTimeUtc, int? odometerInMetres = null);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the JourneyActivateOnDeparture
        ///     request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="atdUtc">The actual time of departure in utc</param>
        /// <param name="odometerInMetres">The odometer in metres</param>
        /// <returns>The JourneyActivateOnDeparture <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateJourneyActivateOnDepartureOfFirstSiteVisitRequestMeta(string journeyId, string deviceId, DateTime atdUtc, int? odometerInMetres = null);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the UploadDeviceLog request
        /// </summary>
        /// <param name="fileContents">The zip file</param>
        /// <param name="deviceId">The device id</param>
        /// <param name="subject">The subject</param>
        /// <returns>The UploadDeviceLog <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateUploadDeviceLogMeta(Stream fileContents, string deviceId, string subject);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the SuspendJourney request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="device">The device</param>
        /// <param name="deviceTime">The time on the device</param>
        /// <returns>The SuspendJourney <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateSuspendJourneyRequestMeta(string journeyId, JourneyActivateDevice device, DateTime deviceTime, string newDriverCardId, bool? pauseJourney, double? latitude, double? longitude, bool removeDeviceResourceOnly = false);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the ResumeJourney request
        /// </summary>
        /// <param name="journeyId">The journey id</param>
        /// <param name="device">The device that has resumed the journey</param>
        /// <param name="resumeDateTime">The time the journey has been resumed on the device</param>
        /// <returns>The ResumeJourney <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateResumeJourneyRequestMeta(string journeyId, JourneyActivateDevice device, DateTime resumeDateTime);

        /// <summary>
        ///     Creates an authorization value for requests
        /// </summary>
        /// <param name="logonMethod">The logon method to create the authorization value with</param>
        /// <param name="username">The username</param>
        /// <param name="password">The password</param>
        /// <returns>The correct for the logon method specified</returns>
        string GetAuthorizationToken(LogonMethod logonMethod, string username, string password = null);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the ProcessTrackedEvent request
        /// </summary>
        /// <param name="vehicleId">The vehicle id</param>
        /// <param name="trackedEvent">The object destined for the gateway</param>
        /// <returns>The ProcessTrackedEvent <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateProcessTrackedEventMeta(string vehicleId, TrackedEvent trackedEvent);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the JourneyLogonByRouteId
        ///     request
        /// </summary>
        /// <param name="journeyLogon">The journey logon details</param>
        /// <returns>The JourneyLogonByRouteId <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<MultiJourneyLogon, BadRequest> CreateJourneyLogonByRouteIdRequestMeta(JourneyLogon journeyLogon);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the RequestHaulierId request
        /// </summary>
        /// <param name="haulierPin">The haulier pin</param>
        /// <returns>The RequestHaulierId <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<int, BadRequest> CreateRequestHaulierIdRequestMeta(string haulierPin);

        /// <summary>
        ///     Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the RequestDriverTag request
        /// </summary>
        /// <param name="routeId">The route id</param>
        /// <param name="haulierId">The haulier id</param>
        /// <returns>The RequestDriverTag <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<string, BadRequest> CreateRequestDriverTagRequestMeta(string routeId, string haulierId);

        /// <summary>
        /// Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the AddConsignmentImages request
        /// </summary>
        /// <param name="consignmentImages">The consignment images</param>
        /// <returns>The AddConsignmentImages <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateAddConsignmentImagesRequestMeta(ConsignmentImages consignmentImages);

        /// <summary>
        /// Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the IdentifyNextPlannedJourney request
        /// </summary>
        /// <param name="driverId">The driver id</param>
        /// <param name="deviceId">The device id</param>
        /// <returns>The IdentifyNextPlannedJourney <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<JourneyHolder, BadRequest> CreateIdentifyNextPlannedJourneyRequestMeta(string driverId, string deviceId);
        /// <summary>
        /// Logging on by journey id returns a JourneyLogonResponse, while the driver id, trailer
        /// and route id logons return a MultiJourneyLogon. Callers cannot handle the results of
        /// these logons the same way.
        /// </summary>
        IRequestMeta<JourneyLogonResponse, BadRequest> CreateJourneyLogonByJourneyIdRequestMeta(JourneyLogon journeyLogon);

        /// <summary>
        /// Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the CardPaymentRequest request
        /// </summary>
        /// <param name="routeId">The route id</param>
        /// <param name="journeyId">The journey id</param>
        /// <param name="journeyDropId">The journey drop id</param>
        /// <param name="currencyCode">The currency code</param>
        /// <param name="amountToPay">The amount to pay</param>
        /// <returns>The CardPaymentRequest <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<CreateCardPaymentResponse, BadRequest> CreateCardPaymentRequest(string routeId, string journeyId, string journeyDropId, string currencyCode, decimal amountToPay, int? paymentCardTokenId);

        /// <summary>
        /// Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the ValidateCardPaymentSuccessUrl request
        /// </summary>
        /// <param name="successUrl">The successUrl</param>
        /// <returns>The ValidateCardPaymentSuccessUrl <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<ValidateCardPaymentSuccessUrlResponse, BadRequest> ValidateCardPaymentSuccessUrl(string successUrl);

        /// <summary>
        /// Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the InsertTrailerSeals request
        /// </summary>
        /// <returns>The InsertTrailerSeals <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateInsertTrailerSealsMeta(string trailerId, int journeyId, DateTime sealCaptureDateUtc, TrailerSeals trailerSeals, int? journeyDropId, string signatory = null, string signature = null);

        /// <summary>
        /// Creates an <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /> for the InsertTrailerSealsClauseMeta request
        /// </summary>
        /// <returns>The InsertTrailerSealsClauseMeta <see cref="IRequestMeta{TSuccessObject,TUnsuccessfulObject}" /></returns>
        IRequestMeta<object, BadRequest> CreateInsertTrailerSealsClauseMeta(string trailerId, int journeyId,
            DateTime sealClauseCapturedDateUtc, Clause trailerSealsClause, int? journeyDropId,
            int journeyDropIdForCapturedSeal, string signatory, string signature);

        /// <summary>
        /// Logs the driver on to the device by driver card.
        /// </summary>
        IRequestMeta<RwsLogon, BadRequest> CreateDriverCardLogOnToDevice(string driverCardId, string deviceId, UserLogonDevice userLogonDevice);

        /// <summary>
        /// Looks up a vehicle by its id.
        /// </summary>
        IRequestMeta<Resource, BadRequest> CreateGetVehicleRequestMeta(string vehicleId);

        /// <summary>
        /// Lists the journeys the driver can log on to, at most maxNumberOfJourneys.
        /// </summary>
        IRequestMeta<AvailableJourneys, BadRequest> CreateGetAvailableJourneys(string driverId, string tractorId, int maxNumberOfJourneys);

        /// <summary>
        /// Logs the driver on to a journey that was not planned for them.
        /// </summary>
        IRequestMeta<JourneyLogonResponse, BadRequest> CreateUnplannedJourneyLogon(JourneyLogon journeyLogon);

        IRequestMeta<object, BadRequest> CreateTrailerDropRequest(string trailerId, string tractorId, int? journeyId, double? latitude, double? longitude);

        IRequestMeta<Resource, BadRequest> CreateTrailerPickupRequest(string trailerId, TrailerPickupRequestBody trailerPickupRequestBody);
    }
}
