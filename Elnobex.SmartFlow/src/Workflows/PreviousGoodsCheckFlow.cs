/*
 * Declares the step IDs, result keys and shared state of a previous-goods check workflow that
 * includes supervisor login, override and signature steps. The flow carries the journey, site
 * visit, bulk loading data, a clause code result, and the start times of the check and supervisor
 * stages.
 */
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.ViewModels;
using System;

namespace Elnobex.SmartFlow.Workflows
{
    public class PreviousGoodsCheckFlow : WorkflowBase
    {
        public static class StepIds
        {
            public const string PreviousGoods1 = "PreviousGoods1";
            public const string PreviousGoods2 = "PreviousGoods2";

            public const string SupervisorLogin = "SupervisorLogin";

            public const string SupervisorOverride = "SupervisorOverride";
            public const string SupervisorSignature = "SupervisorSignature";
        }

        public BulkLoadingFlowData Data { get; set; }

        public Journey Journey { get; set; }

        public SiteVisit SiteVisit { get; set; }

        public DateTime PreviousGoodsStartTime { get; set; }

        public DateTime SupervisorStartTime { get; set; }

        public ClauseCodeViewModel.ClauseCodeResultContainer ClauseCodeResult { get; set; }

        /// <summary>
        /// Result keys for the check outcome.
        /// </summary>
        public const string StepResultPass = "pass";

        public const string StepResultFail = "fail";
    }
}
