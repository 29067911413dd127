/*
 * Applies a server-pushed journey update to the journey held in the app session. Process fetches
 * the full update through the TMC client and either resets the whole journey, when the update
 * names the session's journey and is marked Reset, or judges each incoming site visit with
 * ProcessSiteVisitUpdate and reports the rejected ones back to the server. Accepted updates are
 * then applied to the session journey's site visits, which are re-sorted. After that, every
 * JourneyFlow among the current and stacked workflows is given the result, and the update is
 * marked received. JourneyUpdateResult gathers the flags and log set along the way.
 */
using System.Linq;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.RMQService;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Communications.TmcService.DataConverter;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Mobile.Core.Alerts;
    using Xamarin.Forms;

    public class JourneyUpdate : IJourneyUpdate
    {
        private readonly ISmartflowApp _app;
        private readonly ITmcClient _tmcClient;
        private readonly TMCRWSRequestMeta.Core.ResponseObjects.JourneyUpdate _rwsJourneyUpdate;
        private readonly ITmcObjectToDataConverter _tmcObjectToDataConverter;
        private readonly IAlertService _alertService;
        private readonly IRmqData _rmqData;
        private readonly ITrackingController _trackingController;

        /// <summary>
        /// The app, TMC client, alert service, RMQ data and tracking controller are resolved from
        /// the service locator here, so they must be registered before an instance is built.
        /// </summary>
        public JourneyUpdate(TMCRWSRequestMeta.Core.ResponseObjects.JourneyUpdate journeyUpdate, ITmcObjectToDataConverter tmcObjectToDataConverter)
        {
            _app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            _tmcClient = IoC.ServiceLocator.Resolve<ITmcClient>();
            _alertService = IoC.ServiceLocator.Resolve<IAlertService>();
            _rmqData = IoC.ServiceLocator.Resolve<IRmqData>();
            _trackingController = IoC.ServiceLocator.Resolve<ITrackingController>();
            _tmcObjectToDataConverter = tmcObjectToDataConverter;
            _rwsJourneyUpdate = journeyUpdate;
        }

        public async Task<JourneyUpdateResult> Process()
        {
            var result = new JourneyUpdateResult();

            // A null journey or one with no site visits returns a result with every flag false,
            // and nothing is marked received.
            var newJourneyData = await RequestFullJourneyUpdate();

            if (newJourneyData?.SiteVisits == null || newJourneyData.SiteVisits.Count == 0)
            {
                return result;
            }

            var currentJourney = _app.TmcUserSession.JourneyFlowData.Journey;

            var validSiteVisitUpdates = new List<SiteVisitUpdate>(0);

            // Reset applies only when the update's journey id matches the session journey. The RMQ
            // data is cleared and the journey ended before the server is told, then tracking is
            // stopped and the alert is shown on the main thread.
            if (newJourneyData.JourneyId == currentJourney.JourneyId && newJourneyData.UpdateType == JourneyUpdateType.Reset)
            {
                _rmqData.Clear();
                _app.EndJourneyAndReturnToStartOnMainThread();
                await new JourneyUpdateSender().MarkJourneyUpdateReceived(_rwsJourneyUpdate.journeyID.ToString(), _rwsJourneyUpdate.updateID.ToString(), DateTime.UtcNow, newJourneyData.JourneyId.ToString());
                StopTracking();

                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await _alertService.DisplayOKAlert(Strings.JourneyResetAlert, Strings.JourneyResetAlertMessage);
                });

                result.HasUpdatedJourney = true;
                result.IsReset = true;

                return result;
            }

            // Every incoming visit is judged against the journey as it stood before this update,
            // because nothing is applied until the loop ends. A null verdict, which also covers
            // unchanged or arrived stops, is reported to the server as failed.
            foreach (var siteVisit in newJourneyData.SiteVisits)
            {
                var validUpdate = ProcessSiteVisitUpdate(siteVisit, result);
                if (validUpdate != null)
                {
                    validSiteVisitUpdates.Add(validUpdate);
                }
                else
                {
                    await FailJourneyUpdateForSiteVisit(_rwsJourneyUpdate, siteVisit);
                }
            }

            // When no visit was accepted, the journey is left untouched, workflows are not
            // notified and the update is not marked received.
            if (!result.HasUpdatedJourney)
            {
                return result;
            }

            foreach (var validUpdate in validSiteVisitUpdates)
            {
                switch (validUpdate.UpdateType)
                {
                    case SiteVisitUpdateType.Add:
                        currentJourney.SiteVisits.Add(validUpdate.SiteVisit);
                        break;
                    case SiteVisitUpdateType.Delete:
                        // Removal is by drop id, so every visit sharing that id goes.
                        currentJourney.SiteVisits.RemoveAll(x => x.JourneyDropId == validUpdate.SiteVisit.JourneyDropId);
                        break;
                    case SiteVisitUpdateType.Replace:
                        // Replace appends the new copy at the end; the sort below moves it back
                        // into its place.
                        currentJourney.SiteVisits.RemoveAll(x => x.JourneyDropId == validUpdate.SiteVisit.JourneyDropId);
                        currentJourney.SiteVisits.Add(validUpdate.SiteVisit);
                        break;
                }

                result.UpdateLog.Add(new JourneyUpdateResult.SiteVisitUpdateLog
                {
                    JourneyDropId = validUpdate.SiteVisit.JourneyDropId,
                    UpdateType = validUpdate.UpdateType
                });
            }

            // Orders by CallSequence, then by Pta for ties; two visits both at sequence 3 keep the
            // one with the earlier Pta first. The first and last visits and the flow data are
            // refreshed only after the list is final.
            currentJourney.SiteVisits = currentJourney.SiteVisits.OrderBy(siteVisit => siteVisit.CallSequence).ThenBy(siteVisit => siteVisit.Pta).ToList();
            currentJourney.RefreshFirstAndLastSiteVisits();
            _app.TmcUserSession.JourneyFlowData.Refresh();

            // Runs after the refresh so each journey flow sees the new visit list.
            UpdateWorkflows(result);

            await new JourneyUpdateSender().MarkJourneyUpdateReceived(_rwsJourneyUpdate.journeyID.ToString(), _rwsJourneyUpdate.updateID.ToString(), DateTime.UtcNow, "0");

            return result;
        }

        /// <summary>
        /// Asks for the pushed update using the session journey's id as the last argument, and
        /// returns null when the client returns nothing.
        /// </summary>
        public async Task<Journey> RequestFullJourneyUpdate()
        {
            var journey = _app.TmcUserSession.JourneyFlowData.Journey;
            var rwsJourney = await _tmcClient.GetJourneyUpdate(_rwsJourneyUpdate.journeyID.ToString(), _rwsJourneyUpdate.updateID.ToString(), journey.JourneyId.ToString());

            if(!(rwsJourney is null))
                return _tmcObjectToDataConverter.ConvertJourney(rwsJourney);

            return null;
        }

        /// <summary>
        /// Returns an Add for an accepted new stop, a Delete or Replace for an existing stop not
        /// yet arrived at, or null, setting flags on the shared result as it goes.
        /// </summary>
        public SiteVisitUpdate ProcessSiteVisitUpdate(SiteVisit updatedSiteVisit, JourneyUpdateResult journeyUpdateResult)
        {
            const int journeyDropIdNotValid = 0;

            SiteVisitUpdate validUpdate = null;

            var currentJourney = _app.TmcUserSession.JourneyFlowData.Journey;
            var lastDepartedSiteVisit = currentJourney.GetLastDepartedSiteVisit;
            var siteToUpdate = currentJourney.SiteVisits.GetSiteVisitByJourneyDropId(updatedSiteVisit.JourneyDropId);

            // A Delete for a drop id the journey lacks is not treated as new; it falls to the else
            // branch with no site to update and yields null.
            var isNewSiteToVisit = siteToUpdate is null && updatedSiteVisit.UpdateType.GetValueOrDefault() != Data.SmartFlow.SiteVisitUpdateType.Delete;

            var currentSiteVisit = _app.TmcUserSession.JourneyFlowData.CurrentSiteVisit;

            if (isNewSiteToVisit)
            {
                validUpdate = UpdateNewSiteVisit(updatedSiteVisit, journeyUpdateResult, validUpdate, currentJourney, lastDepartedSiteVisit, currentSiteVisit);
            }
            else
            {
                // Stops already arrived at are never changed.
                if (siteToUpdate != null && !siteToUpdate.HasArrived)
                {
                    // A current visit with drop id 0 counts as no current visit; when the current
                    // visit is this stop and is marked arrived, the update is refused.
                    if (currentSiteVisit is { JourneyDropId: not journeyDropIdNotValid } &&
                        currentSiteVisit.JourneyDropId == siteToUpdate.JourneyDropId && currentSiteVisit.HasArrived)
                    {
                        return null;
                    }

                    // Any update type other than Delete, including a missing one, becomes Replace.
                    SiteVisitUpdateType updateType = updatedSiteVisit.UpdateType.GetValueOrDefault() == Data.SmartFlow.SiteVisitUpdateType.Delete ? SiteVisitUpdateType.Delete : SiteVisitUpdateType.Replace;

                    switch (updateType)
                    {
                        case SiteVisitUpdateType.Delete:
                            CheckIfDeletingSiteWhichIsToBeVisitedNext(journeyUpdateResult, siteToUpdate, currentSiteVisit);
                            break;
                        default:
                            // A replacement that carries no new changes is refused without setting
                            // HasUpdatedJourney.
                            if (SiteVisitHelper.CheckIfSiteVisitHasNewChanges(siteToUpdate, updatedSiteVisit) is false)
                            {
                                return null;
                            }

                            CheckIfUpdatingSiteWhichIsToBeVisitedNext(updatedSiteVisit, journeyUpdateResult, siteToUpdate, currentSiteVisit);
                            break;
                    }

                    journeyUpdateResult.HasUpdatedJourney = true;
                    validUpdate = new SiteVisitUpdate(updatedSiteVisit, updateType);
                }
            }

            return validUpdate;
        }

        /// <summary>
        /// Flags a deletion of the stop the driver is currently heading to, meaning the current
        /// visit, matched by drop id and not yet arrived.
        /// </summary>
        private static void CheckIfDeletingSiteWhichIsToBeVisitedNext(JourneyUpdateResult journeyUpdateResult, SiteVisit siteToUpdate, SiteVisit currentSiteVisit)
        {
            const int journeyDropIdNotValid = 0;

            if (currentSiteVisit is { JourneyDropId: not journeyDropIdNotValid } &&
            currentSiteVisit.JourneyDropId == siteToUpdate.JourneyDropId && !currentSiteVisit.HasArrived)
            {
                journeyUpdateResult.HasDeletedCurrentSiteVisit = true;
            }
        }

        /// <summary>
        /// Flags a replacement of the stop the driver is currently heading to, matched the same way
        /// as for deletion.
        /// </summary>
        private static void CheckIfUpdatingSiteWhichIsToBeVisitedNext(SiteVisit updatedSiteVisit, JourneyUpdateResult journeyUpdateResult, SiteVisit siteToUpdate, SiteVisit currentSiteVisit)
        {
            const int journeyDropIdNotValid = 0;

            if (currentSiteVisit is { JourneyDropId: not journeyDropIdNotValid } &&
            currentSiteVisit.JourneyDropId == siteToUpdate.JourneyDropId && !currentSiteVisit.HasArrived)
            {
                // The current stop makes the update critical when its critical details changed; a
                // flag already set by other stops in the same update is kept.
                journeyUpdateResult.IsCritical |= SiteVisitHelper.HaveSiteVisitCriticalDetailsChanged(currentSiteVisit, updatedSiteVisit);
                journeyUpdateResult.HasUpdatedCurrentSiteVisit = true;
            }
        }

        /// <summary>
        /// The validUpdate passed in comes in null from the caller and is returned unchanged when
        /// the new stop is refused.
        /// </summary>
        private static SiteVisitUpdate UpdateNewSiteVisit(SiteVisit updatedSiteVisit, JourneyUpdateResult journeyUpdateResult, 
            SiteVisitUpdate validUpdate, Journey currentJourney, SiteVisit lastDepartedSiteVisit, 
            SiteVisit currentSiteVisit)
        {
            const int journeyDropIdNotValid = 0;

            // If we have just returned to depot, because of an update, we should allow new stops to be added to the journey as a new current made up journey.
            if (currentSiteVisit is { JourneyDropId: not journeyDropIdNotValid } && currentSiteVisit.Site.IsDepot &&
            currentSiteVisit == currentJourney.SiteVisits.Last())
            {
                // Only stops sequenced after the last departed one are added; with the last
                // departure at sequence 5, a stop at 6 is accepted and one at 5 is not.
                if (lastDepartedSiteVisit is null || updatedSiteVisit.CallSequence > lastDepartedSiteVisit.CallSequence)
                {
                    journeyUpdateResult.HasUpdatedJourney = true;
                    validUpdate = new SiteVisitUpdate(updatedSiteVisit, SiteVisitUpdateType.Add);
                }
            }
            else
            {
                // Outside the depot case, every new stop is accepted and makes the update
                // critical.
                journeyUpdateResult.HasUpdatedJourney = true;
                journeyUpdateResult.IsCritical = true;
                validUpdate = new SiteVisitUpdate(updatedSiteVisit, SiteVisitUpdateType.Add);
            }

            return validUpdate;
        }

        /// <summary>
        /// Reports one rejected visit with its drop id and, when it has a site, the site name.
        /// </summary>
        public async Task<bool> FailJourneyUpdateForSiteVisit(TMCRWSRequestMeta.Core.ResponseObjects.JourneyUpdate ju,
            SiteVisit siteVisit)
        {
            return await new JourneyUpdateSender().FailJourneyUpdateForSiteVisit(ju.journeyID.ToString(),
                ju.updateID.ToString(), DateTime.UtcNow, siteVisit.JourneyDropId.ToString(),
                siteVisit.Site?.Name);
        }

        /// <summary>
        /// Visits the current workflow first and then the stack, passing the result only to
        /// JourneyFlow instances; nothing happens when there is no current workflow.
        /// </summary>
        void UpdateWorkflows(JourneyUpdateResult journeyUpdateResult)
        {
            if (_app.CurrentWorkflow is null)
            {
                return;
            }

            var workflows = new List<Mobile.Workflow.Workflow> {_app.CurrentWorkflow};
            workflows.AddRange(_app.WorkflowStack);

            var journeyLogic = IoC.ServiceLocator.Resolve<JourneyLogic>();

            foreach (var workflow in workflows)
            {
                if (workflow is JourneyFlow journeyFlow)
                {
                    journeyLogic.HandleJourneyUpdate(journeyUpdateResult, journeyFlow);
                }
            }
        }

        private void StopTracking()
        {
            // Subcontractors have tracking stopped, while other users only have their tracking
            // data cleared.
            if (_app.UserIsSubcontractor)
            {
                _trackingController.StopTracking();
            }
            else
            {
                _trackingController.ClearTrackingData();
            }
        }
    }

    /// <summary>
    /// Pairs an incoming site visit with the action to apply to the session journey.
    /// </summary>
    public class SiteVisitUpdate
    {
        public SiteVisit SiteVisit { get; set; }

        public SiteVisitUpdateType UpdateType { get; set; }

        public SiteVisitUpdate(SiteVisit siteVisit, SiteVisitUpdateType siteVisitUpdateType)
        {
            SiteVisit = siteVisit;
            UpdateType = siteVisitUpdateType;
        }
    }

    /// <summary>
    /// All flags start false; UpdateLog receives one entry per applied update, in the order they
    /// were applied.
    /// </summary>
    public class JourneyUpdateResult
    {
        public JourneyUpdateResult()
        {
            UpdateLog = new List<SiteVisitUpdateLog>(0);
        }

        public bool HasUpdatedJourney { get; set; }

        public bool HasUpdatedCurrentSiteVisit { get; set; }

        public bool IsCritical { get; set; }

        public bool IsReset { get; set; }

        public bool HasDeletedCurrentSiteVisit { get; set; }

        public IList<SiteVisitUpdateLog> UpdateLog { get; set; }

        public class SiteVisitUpdateLog
        {
            public int JourneyDropId { get; set; }

            public SiteVisitUpdateType UpdateType { get; set; }
        }
    }
}
