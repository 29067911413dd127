/*
 * Shows a PIN prompt for a workflow step and completes the step only when the user types the PIN
 * derived from today's local date. The constructor reads the prompt and failure texts from the
 * step's PinValidationConfig, wires the command and computes ExpectedPin once, so an instance kept
 * alive past midnight still expects the earlier day's PIN. ValidatePin compares the entry with
 * that value, then either completes the step or shows the failure alert and clears the entry.
 * MdtPinGenerator turns a string into a four-digit code with a multiply-and-add hash.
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
    public class PinValidationViewModel : StepViewModelBase
    {
        private string _promptText;
        private string _invalidText;
        private string _enteredPin;

        public ICommand ValidatePinCommand { get; private set; }

        public string PromptText
        {
            get => _promptText;

            private set => SetProperty(ref _promptText, value);
        }

        public string EnteredPin
        {
            get => _enteredPin;

            set => SetProperty(ref _enteredPin, value);
        }

        public string ExpectedPin { get; }

        public PinValidationViewModel(Step step, ViewModelParameter parms)
            : base(step, parms)
        {
            SetConfig();
            ValidatePinCommand = new Command(async () => await ValidatePin());
            ExpectedPin = GeneratePin();
        }

        private void SetConfig()
        {
            // Hard cast: a step whose Config is not a PinValidationConfig throws
            // InvalidCastException here, inside the constructor.
            var config = (PinValidationConfig)Step.Config;
            PromptText = config.PromptText;
            _invalidText = config.InvalidText;
        }

        private string GeneratePin()
        {
            var pinGenerator = new MdtPinGenerator();
            return pinGenerator.GeneratePin();
        }

        public async Task ValidatePin()
        {
            IsBusy = true;
            Logger.LogMessage(LogLevel.Verbose, "Button Clicked: Text - " + Strings.OK + ", ViewModel - " + nameof(PinValidationViewModel));

            // A null entry counts as a mismatch rather than throwing.
            if (EnteredPin != null && EnteredPin.Equals(ExpectedPin, StringComparison.CurrentCultureIgnoreCase))
            {
                await Step.CompleteStep(true);
            }
            else
            {
                await AlertService.DisplayOKAlert(string.Empty, _invalidText);
                // Clearing the entry after the alert lets the user retry from an empty field.
                EnteredPin = string.Empty;
            }

            IsBusy = false;
        }

        public class PinValidationConfig : StepConfig
        {
            public string PromptText { get; set; }

            public string InvalidText { get; set; }

            public PinValidationConfig()
            {
                PromptText = string.Empty;
                InvalidText = string.Empty;
            }
        }

        public class MdtPinGenerator
        {
            private readonly string _stringToHash;
            private const uint HashMultiplier = 9;

            public MdtPinGenerator()
            {
                // The date is formatted as day, month and four-digit year, so every device with
                // the same local date produces the same PIN.
                _stringToHash = DateTime.Today.ToString("ddMMyyyy");
            }

            public MdtPinGenerator(string stringToHash)
            {
                _stringToHash = stringToHash;
            }

            public string GeneratePin()
            {
                // Taking the hash modulo 10000 keeps four digits, and "D4" pads with leading
                // zeros, so a hash of 491 gives "0491".
                return (ComputeHash(_stringToHash) % 10000).ToString("D4");
            }

            private uint ComputeHash(string stringToHash)
            {
                uint hash = 0;
                for (int x = 0; x < stringToHash.Length; x++)
                {
                    // The running value is multiplied by 9 before each character code is added;
                    // for "12" the codes 49 and 50 give 49, then 9*49+50 = 491. The arithmetic is
                    // uint, so long inputs wrap around in C#'s default unchecked context.
                    hash = HashMultiplier * hash + Convert.ToUInt32(stringToHash[x]);
                }

                return hash;
            }
        }
    }
}
