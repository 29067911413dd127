/*
 * Runs a customer survey step. The step's SurveyConfig names a task, and that task's name and
 * first activity description fill the page. Each of the three rating commands sets a rating and
 * submits at once. Submitting turns the rating into a word, looks for it among the first
 * activity's drop-down items, stores the matching item in the result container shared through the
 * config, and completes the step with "Default". If no item matches, nothing is stored and the
 * step stays open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SurveyViewModel : StepViewModelBase
    {
        private readonly ITaskHelper _taskHelper;

        /// <summary>
        /// The values are the stored ratings. The member names are the text matched against
        /// drop-down items, so renaming a member changes which item is found.
        /// </summary>
        public enum CustomerRating
        {
            Outstanding = 1,
            Good = 2,
            Poor = 3
        }

        private SurveyResultContainer ResultContainer { get; set; }

        public int Rating { get; set; }

        public string SurveyTaskName { get; set; }

        public string ActivityDesc { get; set; }

        public ICommand PositiveRatingCommand { get; private set; }
        
        public ICommand GoodRatingCommand { get; private set; }
        
        public ICommand PoorRatingCommand { get; private set; }
        
        public ICommand SubmitRatingCommand { get; private set; }

        public class SurveyConfig : StepConfig
        {
            public string TaskName { get; set; }

            public SurveyResultContainer ResultContainer { get; set; }

            public SurveyConfig(string taskName, SurveyResultContainer resultContainer)
            {
                TaskName = taskName;
                ResultContainer = resultContainer;
            }
        }

        public class SurveyResultContainer
        {
            public string FeedBack { get; set; }
        }

        public SurveyViewModel(Step step, ViewModelParameter parms, ITaskHelper taskHelper) : base(step, parms)
        {
            _taskHelper = taskHelper;
            SetConfig();

            PositiveRatingCommand = new Command(async () => await SetOutstandingRating());
            GoodRatingCommand = new Command(async () => await SetGoodRating());
            PoorRatingCommand = new Command(async () => await SetPoorRating());
            SubmitRatingCommand = new Command(async () => await SubmitRating());
        }

        private void SetConfig()
        {
            // Title and description use null-conditional access, so an unknown task name leaves
            // them null instead of failing.
            var config = (SurveyConfig)Step.Config;

            var task = _taskHelper.GetTaskFromName(config.TaskName);

            SurveyTaskName = config.TaskName;
            Title = task?.Name;

            ActivityDesc = task?.Activities?.FirstOrDefault()?.Description;

            ResultContainer = config.ResultContainer;
        }

        private async Task SetOutstandingRating()
        {
            Rating = (int)CustomerRating.Outstanding;
            await SubmitRating();
        }

        private async Task SetGoodRating()
        {
            Rating = (int)CustomerRating.Good;
            await SubmitRating();
        }

        private async Task SetPoorRating()
        {
            Rating = (int)CustomerRating.Poor;
            await SubmitRating();
        }

        private async Task SubmitRating()
        {
            Logger.LogMessage(LogLevel.Trace, $@"Button Clicked: Text - {Strings.NoCustomer}, ViewModel - SurveyViewModel");
            try
            {
                IsBusy = true;
                // A rating of 0 or below searches for "X", as happens when SubmitRatingCommand
                // runs before any rating is chosen. A rating of 2 becomes "Good" and picks the
                // first item containing that text, compared case-sensitively.
                var receivedFeedBack = Rating <= 0 ? "X" : ((CustomerRating)Rating).ToString();
                var feedBack =
                    _taskHelper.GetTaskFromName(SurveyTaskName)?.Activities?.FirstOrDefault()?.DropDownListItems
                        ?.Find(x=>x.Contains(receivedFeedBack));
                if (feedBack != null)
                {
                    ResultContainer.FeedBack = feedBack;
                    await Step.CompleteStep("Default");
                }
            }
            finally
            {
                // IsBusy is cleared even when the lookup or the step completion throws.
                IsBusy = false;
            }
        }
    }
}
