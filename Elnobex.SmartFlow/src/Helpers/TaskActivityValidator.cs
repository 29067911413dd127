/*
 * Validate checks an activity result in a fixed order and returns the first message that applies,
 * or null if none does. First it checks for a missing pass/fail choice. A Not applicable outcome
 * then ends the check. Next it checks for a number that does not parse. Last, and only for a
 * mandatory activity, it checks for an empty entry of the activity's entry method.
 */
using System.Globalization;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Workflows;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Checks an activity result against its definition before the activity may be completed: a
    /// pass/fail activity needs its outcome, a mandatory activity needs its entry, and a number
    /// entered must be a number.
    /// </summary>
    public class TaskActivityValidator : ITaskActivityValidator
    {
        public string Validate(ActivityDefinition activity, ActivityResultContainer result)
        {
            // FailOrPass may be null; a null or hidden pass/fail section skips this check.
            if (activity.FailOrPass?.Visible == true && result.ActivityCompletion == ActivityCompletion.None)
            {
                return Strings.PleaseSelect;
            }

            // Not applicable needs no entry.
            if (result.ActivityCompletion == ActivityCompletion.NotApplicable)
            {
                return null;
            }

            // A number is checked even when the activity is not mandatory. A blank number passes
            // here and is left to the mandatory checks below.
            var hasNumberEntry = activity.EntryMethod == EntryMethod.Number || activity.EntryMethod == EntryMethod.TextAndNumber;
            if (hasNumberEntry && !string.IsNullOrWhiteSpace(result.Number) && !IsNumber(result.Number))
            {
                return Strings.EnterNumber;
            }

            // Optional activities stop here, so an empty entry on them is accepted.
            if (!activity.Mandatory)
            {
                return null;
            }

            switch (activity.EntryMethod)
            {
                case EntryMethod.Text:
                    return string.IsNullOrWhiteSpace(result.Text) ? Strings.EnterText : null;
                case EntryMethod.Number:
                    return string.IsNullOrWhiteSpace(result.Number) ? Strings.EnterNumber : null;
                case EntryMethod.TextAndNumber:
                    // Text is checked first, so when both are empty the driver is asked for text
                    // before the number.
                    if (string.IsNullOrWhiteSpace(result.Text))
                    {
                        return Strings.EnterText;
                    }

                    return string.IsNullOrWhiteSpace(result.Number) ? Strings.EnterNumber : null;
                case EntryMethod.MultilineTextEntry:
                    return string.IsNullOrWhiteSpace(result.MultilineText) ? Strings.EnterText : null;
                case EntryMethod.DropDownList:
                    // A drop-down choice is held in Text.
                    return string.IsNullOrWhiteSpace(result.Text) ? Strings.SelectAValue : null;
                case EntryMethod.YesNoSelection:
                    // Only a missing selection fails here; any value that has been set passes.
                    return result.YesNoSelection == null ? Strings.SelectAValue : null;
                case EntryMethod.ImageCapture:
                    return string.IsNullOrWhiteSpace(result.Image) ? Strings.NoPhotosTaken : null;
                default:
                    // Any other entry method is accepted without an entry.
                    return null;
            }
        }

        private static bool IsNumber(string number)
        {
            // Parses with NumberStyles.Number in the current culture, which allows surrounding
            // spaces, a leading or trailing sign, thousands separators and a decimal point. For
            // example, on an en-GB device "1,234.5" passes and "12abc" fails.
            return decimal.TryParse(number, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }
    }
}
