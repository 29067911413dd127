/*
 * Numeric TMC status and error codes given names. Most errors sit in the 4000 range; Ok is 50000,
 * and other five-digit values cover logon, calendar, journey drop and signature conditions.
 */
namespace Elnobex.SmartFlow.Communications.TmcService {
	/// <summary>
	/// Summary description for TMC Error Codes defined in RWSResponses/Errors.xslt
	/// </summary>
	public enum StatusCode
	{
		#region Errors
		/// <summary>
		/// Values are explicit and have gaps, such as 4003 and 4005, so casting an integer that is
		/// not listed gives an unnamed value.
		/// </summary>
		UnSupportedVersion = 4002,
		AccessDeniedForJourney = 4004,
		AccessDeniedForGroup = 4007,
		/// <summary>
		/// Listed out of numeric order: 4006 comes after 4007.
		/// </summary>
		JourneyActive = 4006,
		NoClauseCode = 4013,
		JourneyDropIdDoesNotExit = 4014,
		DriverDoesNotMatch = 4019,
		DriverCardDoesNotMatch = 4020,
		UserDoesNotMatch = 4021,
		NoJourneyExist = 4022,
		DriverPinDoesNotMatch = 4023,
		NoJourneyExistByVehicle = 4024,
		UnMatchedJourney = 4025,
		LogOffBeforeLogOn = 4026,
		OrderRefNotForJourneyDrop = 4027,
		DetailRefNotForOrderRef = 4028,
		/// <summary>
		/// JourneyCompletedOrAborted is 50202 though it sits among the 4000 range entries.
		/// </summary>
		JourneyCompletedOrAborted = 50202,
		VehicleNotATrailer = 4029,
		VehicleNotATractor = 4030,
		TractorDoesNotExist = 4032,
		TrailerDoesNotExist = 4033,
		DriverChangePasswordFailed = 4034,
		TrailerAllocatedToAnotherJourney = 4035,
		TractorAllocatedToAnotherJourney = 4036,
		TrailerDoesNotExistNoCreateAllowed = 4037,
		TractorDoesNotExistNoCreateAllowed = 4038,
		VehicleNotATrailerNoCreateAllowed = 4039,
		VehicleNotATractorNoCreateAllowed = 4040,

		#region [ Journey Resequencing Error Code ]
		FailedToLockJourney = 4041,
		JourneyNotLocked = 4042,
		JourneyHasOutstandingUpdates = 4043,
		UnableToRecalculatePlannedTimes = 4044,
		SiteVisitNotValidForResequencing = 4045,
		JourneyNotValidForResequencing = 4046,
		JourneyDoesNotExist = 4047,

		NoJourneyDropsForResequencing = 4048,
		UnknownSiteLocation = 4049,
		InvalidTimePeriod = 4050,

		#endregion[ Journey Resequencing Error Code ]

        /// <summary>
        /// 4051 has no name.
        /// </summary>
        VehicleOffRoad = 4052,
        VehicleChangeTractorOffRoad = 4053,
        VehicleChangeTrailerOffRoad = 4054,
        DriverNotLoader = 4055,

        MdtNotLoggedOnToJourney = 4056,
        DriverRoleNotSupported = 4057,
        TrailerNotOnJourney = 4058,
        LogonTypeDoesNotMatchConfig = 4059,

        #region [ Haulier Trailer Errors ]
            TrailersProfileIsUnknown = 4060,            
            VehicleProfileNotATrailer = 4061,
            SubContractorFeatureNotEnabled = 4062,

        #endregion Haulier Trailer Errors
    
		#region [ Haulier Errors ]

            HaulierDoesNotExist = 4063,
            DriverDoesNotExist = 4064,


        #endregion [ Haulier Errors ]


        /// <summary>
        /// UnKnownError is 4444, well past the last named 4000 range error, 4064.
        /// </summary>
        UnKnownError = 4444,
		/// <summary>
		/// Success is the exact value 50000, not zero; default(StatusCode) is 0, which matches no
		/// name.
		/// </summary>
		Ok = 50000,
		AlreadyLoggedOn = 50105,
		VehicleNotRecognised = 50108,
		JourneyNotAvailable = 50109,
		NoVehicleForJourney = 50112,
		DriverAlreadyLoggedOn = 50116,
		AnotherDriverLoggedOnToMdt = 50118,
		NoDateFound = 50310,
		NotReadyForDispatch = 50404,
        /// <summary>
        /// UnrecognisedMdt (50117) is listed after 50404, out of numeric order.
        /// </summary>
        UnrecognisedMdt = 50117,
		CalendarEntryAleadyExistsForSameDateTime = 50612,
		CalendarEntryAleadyExists = 50672,
		CalendarEntryBeforeTimeSheetApprovedUpTo = 50678,
		JourneyDropIdNotOnJourney = 51002,
		DriverIsNotQualified = 51206,
		UnableToCreateConsignmentSignature = 51630,

		#endregion
	}
}
