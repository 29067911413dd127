/*
 * Presents a yes/no question for a workflow step and completes the step in one of two ways
 * depending on the button pressed. The constructor sets the localized Yes and No labels, wires
 * both commands, then loads the question from the step's QuestionPageConfig and substitutes a date
 * placeholder. A positive answer completes the step through the CompleteStep overload without a
 * key. A negative answer passes NegativeResultKey, so the two outcomes reach the step differently.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Resources;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
    public class QuestionPageViewModel : StepViewModelBase
    {
        private string _questionText;
        private string _negativeText;
        private string _positiveText;
        public const string NegativeResultKey = "NegativeResult";

        public ICommand PositiveResultCommand { get; private set; }

        public ICommand NegativeResultCommand { get; private set; }

        public string QuestionText
        {
            get => _questionText;

            set => SetProperty(ref _questionText, value);
        }

        public string NegativeText
        {
            get => _negativeText;

            set => SetProperty(ref _negativeText, value);
        }

        public string PositiveText
        {
            get => _positiveText;

            set => SetProperty(ref _positiveText, value);
        }

        public QuestionPageViewModel(Step step, ViewModelParameter parms)
            : base(step, parms)
        {
            NegativeText = Strings.No;
            PositiveText = Strings.Yes;
            PositiveResultCommand = new Command(async () => await SetPositiveResult());
            NegativeResultCommand = new Command(async () => await SetNegativeResult());
            SetConfig();
        }

        protected void SetConfig()
        {
            // Hard cast: a Config of any other type throws InvalidCastException during
            // construction.
            var config = (QuestionPageConfig)Step.Config;
            QuestionText = PrepareQuestion(config.QuestionText);
        }

        private string PrepareQuestion(string text)
        {
            // Every "{Date}" token becomes the date exactly 18 years before today, written with
            // the current culture's short date pattern "d". A null question text throws
            // NullReferenceException here.
            var result = text.Replace("{Date}", DateTime.Today.AddYears(-18).ToString("d"));
            Logger.LogMessage(LogLevel.Verbose, "PrepareQuestion(string text) - result=" + result);
            return result;
        }

        public async Task SetPositiveResult()
        {
            // IsBusy stays true for the whole awaited completion and is reset only after
            // CompleteStep returns.
            IsBusy = true;
            Logger.LogMessage(LogLevel.Verbose, $"Button Clicked: Text - {PositiveText}, ViewModel - {nameof(QuestionPageViewModel)}");
            await Step.CompleteStep(true);
            IsBusy = false;
        }

        public async Task SetNegativeResult()
        {
            IsBusy = true;
            Logger.LogMessage(LogLevel.Verbose, $"Button Clicked: Text - {NegativeText}, ViewModel - {nameof(QuestionPageViewModel)}");
            await Step.CompleteStep(NegativeResultKey, true);
            IsBusy = false;
        }

        public class QuestionPageConfig : StepConfig
        {
            public QuestionPageConfig(string questionText)
            {
                QuestionText = questionText;
            }

            public string QuestionText { get; set; }
        }
    }
}
