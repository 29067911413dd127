/*
 * Checks the messages TaskActivityValidator returns for an activity definition and an entered
 * result, where null means the result is accepted. Also checks the wording StatusCodeHelper gives
 * back-office error codes.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Workflows;
using Xunit;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;
using FailOrPass = Elnobex.SmartFlow.Data.Tmc.FailOrPass;

namespace Elnobex.Tests.SmartFlow
{
    public class TaskActivityRulesTests
    {
        private readonly TaskActivityValidator _validator = new TaskActivityValidator();

        [Fact]
        public void PassFailActivityNeedsItsOutcome()
        {
            // Only the pass/fail control is visible, and the result is refused with "Please
            // select" until ActivityCompletion is Passed.
            var activity = new ActivityDefinition { FailOrPass = new FailOrPass { Visible = true } };

            Assert.Equal("Please select", _validator.Validate(activity, new ActivityResultContainer()));
            Assert.Null(_validator.Validate(activity, new ActivityResultContainer { ActivityCompletion = ActivityCompletion.Passed }));
        }

        [Fact]
        public void NotApplicableNeedsNoEntryButAnyNumberMustBeANumber()
        {
            var activity = new ActivityDefinition { Mandatory = true, EntryMethod = EntryMethod.TextAndNumber };

            // NotApplicable is accepted even though the activity is mandatory and nothing is
            // entered.
            Assert.Null(_validator.Validate(activity, new ActivityResultContainer { ActivityCompletion = ActivityCompletion.NotApplicable }));
            // With text present, a number of "12a" is still refused because it is not a number.
            Assert.Equal("Enter number", _validator.Validate(activity, new ActivityResultContainer { Text = "Tyres", Number = "12a" }));
        }

        [Fact]
        public void MandatoryYesNoNeedsAButtonPressed()
        {
            var activity = new ActivityDefinition { Mandatory = true, EntryMethod = EntryMethod.YesNoSelection };
            var result = new ActivityResultContainer();

            Assert.Equal("Select a value", _validator.Validate(activity, result));
            // Index 1 counts as a pressed button, so the error clears.
            result.YesNoSelectedButtonIndex = 1;
            Assert.Null(_validator.Validate(activity, result));
        }

        [Fact]
        public void BackOfficeErrorCodeIsShownInWords()
        {
            var helper = new StatusCodeHelper();

            // A known code gets its message with the code in brackets; an unknown one such as 1234
            // falls back to "Unexpected error" with the code.
            Assert.Equal("Access denied for journey (4004)", helper.GetErrorMessage(4004));
            Assert.Equal("Unexpected error (1234)", helper.GetErrorMessage(1234));
        }
    }
}
