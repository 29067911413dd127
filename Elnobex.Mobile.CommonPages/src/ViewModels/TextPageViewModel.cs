/*
 * Displays a block of text for a workflow step. The text is copied from the step's
 * TestPageViewModelStepConfig once, when the view model is built, and logged. The class defines no
 * commands of its own.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
    public class TextPageViewModel : StepViewModelBase
    {
        private string _text;

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public TextPageViewModel(Step step, ViewModelParameter parms)
            : base(step, parms)
        {
            SetConfig();
        }

        protected void SetConfig()
        {
            // Hard cast: a step configured with any other StepConfig type throws
            // InvalidCastException during construction.
            var config = (TestPageViewModelStepConfig)Step.Config;
            Text = config.Text;

            Logger.LogMessage(LogLevel.Verbose, $"SetConfig(StepConfig config) - Text=" + Text);
        }

        public class TestPageViewModelStepConfig : StepConfig
        {
            public TestPageViewModelStepConfig(string text)
            {
                Text = text;
            }

            public string Text { get; set; }
        }
    }
}
