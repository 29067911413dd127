/*
 * Holds the data of one user's logon session: who is logged on, the planned vehicle, the attached
 * tractor and trailer, driver details, and journey, clause and geofence flow data. LoginFlowData
 * collects the journeys the user can choose from during login and derives from ObservableBase.
 */
using Elnobex.SmartFlow.Data.Tmc;
using State = Elnobex.SmartFlow.State;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow
{
    public class TmcUserSession
    {
        /// <summary>
        /// LoginFlowData is the only property set here. Every other reference property stays null
        /// until assigned.
        /// </summary>
        public TmcUserSession()
        {
            LoginFlowData = new LoginFlowData();
        }

        public string Username { get; set; }
        public TMCRWSRequestMeta.Core.ResponseObjects.Resource PlannedVehicle { get; set; }

        public Data.SmartFlow.Resource Tractor { get; set; }
        public Data.SmartFlow.Resource Trailer { get; set; }
        
        public TMCRWSRequestMeta.Core.ResponseObjects.DriverLogon Driver { get; set; }
        public JourneyFlowData JourneyFlowData { get; set; }
        public State.GeofenceTrackingStatus GeofenceTrackingStatus { get; set; }
        public ClauseFlowData ClauseFlowData { get; set; }

        /// <summary>
        /// Tells a driver-card logon apart from other kinds of logon. It defaults to false.
        /// </summary>
        public bool LoggedOnViaDriverCard { get; set; }

        public LoginFlowData LoginFlowData { get; set; }
    }
    public class LoginFlowData : ObservableBase
    {
        private System.Collections.Generic.IList<Elnobex.SmartFlow.Data.SmartFlow.Journey> _availableJourneys;

        /// <summary>
        /// The list starts empty, not null, so callers can enumerate it before any journeys are
        /// loaded.
        /// </summary>
        public LoginFlowData()
        {
            AvailableJourneys = new System.Collections.Generic.List<Data.SmartFlow.Journey>();
        }
        
        /// <summary>
        /// Only replacing the whole list goes through SetProperty. Adding to or removing from the
        /// existing list does not.
        /// </summary>
        public System.Collections.Generic.IList<Elnobex.SmartFlow.Data.SmartFlow.Journey> AvailableJourneys
        {
            get => _availableJourneys;
            set => SetProperty(ref _availableJourneys, value);
        }
    }
}
