/*
 * Holds the outcome a user records for one activity as bindable properties: text, number,
 * multiline text, image, a yes/no choice, a completion state and its clause codes. Setting
 * ActivityCompletion also raises change notices for the three values derived from it, and setting
 * the yes/no index raises one for YesNoSelection, so bound views refresh although those values
 * have no setters. Display text and colour are worked out on each read from ActivityCompletion and
 * ClauseResults. The clause-text and colour variants are left out of JSON serialisation.
 */
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.ViewModels;
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Workflows
{
    public class ActivityResultContainer : ObservableBase
    {
        private int _id;
        private string _text;
        private string _number;
        private string _multilineText;
        private ActivityCompletion _activityCompletion;
        private int _yesNoSelectedButtonIndex;
        private string _image;

        public int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        /// <summary>
        /// Maps the button index to a choice: -1 gives null for no choice yet, 0 gives true, and
        /// any other index gives false, so 1 and also 5 both read as No.
        /// </summary>
        public bool? YesNoSelection => GetYesNoFromIndex();

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        public string Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }

        public string MultilineText
        {
            get { return _multilineText; }
            set { SetProperty(ref _multilineText, value); }
        }

        public ActivityCompletion ActivityCompletion
        {
            get { return _activityCompletion; }
            set
            {
                SetProperty(ref _activityCompletion, value);
                // These notices are raised on every set, whether or not SetProperty saw a change,
                // because the derived properties read ActivityCompletion and cannot announce their
                // own change.
                OnPropertyChanged(nameof(ActivityCompletionAsString));
                OnPropertyChanged(nameof(ActivityCompletionAsStringWithClauseResult));
                OnPropertyChanged(nameof(ActivityCompletionColor));
            }
        }

        /// <summary>
        /// Created in the constructor; the clause text helper reads it without a null check, so
        /// assigning null makes reading ActivityCompletionAsStringWithClauseResult throw for
        /// Passed, Failed and other states.
        /// </summary>
        public ClauseCodeViewModel.ClauseCodeResultContainer ClauseResults { get; set; }

        /// <summary>
        /// The index of the button pressed from a set of two, [0] True (Yes), [1] False (No).
        /// </summary>
        public int YesNoSelectedButtonIndex
        {
            get { return _yesNoSelectedButtonIndex; }
            set
            {
                SetProperty(ref _yesNoSelectedButtonIndex, value);
                OnPropertyChanged(nameof(YesNoSelection));
            }
        }

        public string Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        public ActivityResultContainer()
        {
            ClauseResults = new ClauseCodeViewModel.ClauseCodeResultContainer();
            // -1 marks that no button has been pressed; leaving the int at its default 0 would
            // make YesNoSelection read as Yes.
            YesNoSelectedButtonIndex = -1;
        }

        private bool? GetYesNoFromIndex()
        {
            if (YesNoSelectedButtonIndex == -1)
                return null;

            return YesNoSelectedButtonIndex == 0;
        }

        public string ActivityCompletionAsString
        {
            get
            {
                // PreviouslyCompleted and any other state fall to the default and show as an empty
                // string.
                switch (ActivityCompletion)
                {
                    case ActivityCompletion.Failed:
                        return Strings.Failed;

                    case ActivityCompletion.Passed:
                        return Strings.Passed;

                    case ActivityCompletion.NotApplicable:
                        return Strings.NA;

                    default:
                        return string.Empty;
                }
            }
        }

        [JsonIgnore]
        public string ActivityCompletionAsStringWithClauseResult
        {
            get
            {
                string activityCompletionAsString;
                // Any state other than PreviouslyCompleted, NotApplicable or Passed reads as
                // Failed here, including states the plain string shows as empty. For example,
                // Failed with clause description "Damaged" and sub-clause description "Dented"
                // gives "Failed - Damaged - Dented".
                if (ActivityCompletion == ActivityCompletion.PreviouslyCompleted)
                {
                    activityCompletionAsString = string.Empty;
                }
                else if (ActivityCompletion == ActivityCompletion.NotApplicable)
                {
                    activityCompletionAsString = Strings.NA;
                }
                else
                {
                    activityCompletionAsString = ActivityCompletion == ActivityCompletion.Passed ? Strings.Passed : Strings.Failed;
                    string clauseText = GetClauseCodeAndSubCodeDisplayText();
                    if (!string.IsNullOrWhiteSpace(clauseText))
                    {
                        activityCompletionAsString = $"{activityCompletionAsString} - {clauseText}";
                    }
                }
                return activityCompletionAsString;
            }
        }

        [JsonIgnore]
        public Color ActivityCompletionColor
        {
            get
            {
                // PreviouslyCompleted and any other state are shown in black.
                switch (ActivityCompletion)
                {
                    case ActivityCompletion.Failed:
                        return Color.Red;

                    case ActivityCompletion.Passed:
                        return Color.Green;

                    case ActivityCompletion.NotApplicable:
                        return Color.Orange;

                    default:
                        return Color.Black;
                }
            }
        }

        private string GetClauseCodeAndSubCodeDisplayText()
        {
            StringBuilder displayText = new StringBuilder();
            // Descriptions are added only when the matching code is non-empty. A sub-clause code
            // is ignored unless a main clause code is set, so the result is either empty, one
            // description, or "main - sub".
            if (!String.IsNullOrEmpty(ClauseResults.ClauseCode))
            {
                displayText.Append(ClauseResults.ClauseCodeDescription);
                if (!String.IsNullOrEmpty(ClauseResults.SubClauseCode))
                {
                    displayText.Append(" - " + ClauseResults.SubClauseCodeDescription);
                }
            }
            return displayText.ToString();
        }
    }
}
