/*
 * Collects a drawn signature and, optionally, a printed name for a workflow step, then completes
 * the step. At construction it reads the step's SignaturePageConfig and may fetch a
 * SignatureResultContainer from a property of the step's DataSource, named by the config. The
 * drawing surface is reached only through three delegates set from outside, which report
 * blankness, the strokes and an image of the signature. On save the page is validated, the strokes
 * are copied, the image is awaited, a virtual hook runs, and the container is filled before the
 * step completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.CommonPages.Resources;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
    public class SignaturePageViewModel : StepViewModelBase
    {
        private bool _printedNameIsVisible;
        private string _printedName;
        private string _buttonName;
        /// <summary>
        /// Holds the step passed to the constructor, used for its DataSource and for completing the
        /// step.
        /// </summary>
        private readonly Step _step;

        /// <summary>
        /// Stays null when the config names no property or the lookup fails, and SetResult then
        /// writes nothing.
        /// </summary>
        private SignatureResultContainer _signatureResult { get; set; }

        /// <summary>
        /// ValidatePage and ExecuteSignatureSave invoke these delegates without null checks, so all
        /// three must be assigned before the save command runs.
        /// </summary>
        public Func<bool> GetSignatureIsBlank { get; set; }

        public Func<Task<byte[]>> GetSignatureByte { get; set; }

        public Func<IEnumerable<IEnumerable<Point>>> GetSignatureStrokes { get; set; }

        public ICommand SignatureSaveCommand { get; set; }

        /// <summary>
        /// The parameter order here is (parms, step), the reverse of the other step view models.
        /// </summary>
        public SignaturePageViewModel(ViewModelParameter parms, Step step)
            : base(step, parms)
        {
            _step = step;

            SignatureSaveCommand = new Command(async () => await ExecuteSignatureSave());

            SetConfig();
        }

        protected void SetConfig()
        {
            var config = (SignaturePageConfig)Step.Config;
            PrintedNameIsVisible = config.PrintedNameIsVisible;
            PrintedName = config.DefaultPrintedName;
            ButtonName = config.DefaultButtonName;

            if (!string.IsNullOrWhiteSpace(config.DataSourceSignatureResult))
            {
                // Resolved once at construction, so a later replacement of the data source's
                // property is not seen.
                _signatureResult = GetSignatureResultFromDataSource(_step.DataSource, config.DataSourceSignatureResult);
            }

            Logger.LogMessage(LogLevel.Verbose,
                $"SetConfig(StepConfig config) - VisibleEntryField={PrintedNameIsVisible}, PrintedName={PrintedName}, ButtonName={ButtonName}");
        }

        private SignatureResultContainer GetSignatureResultFromDataSource(object dataSource, string dataSourceSignatureResult)
        {
            if (dataSource == null)
            {
                // This is not caught, so naming a result property on a step without a DataSource
                // makes the constructor throw.
                throw new ArgumentNullException(nameof(dataSource), "GetSignatureResultFromDataSource - No DataSource set on step");
            }

            try
            {
                // Reflection finds the property by name. An unknown name makes GetProperty return
                // null and the GetValue call throw. A value of another type fails the cast. Both
                // cases end in the catch below.
                return (SignatureResultContainer)dataSource.GetType().GetProperty(dataSourceSignatureResult).GetValue(dataSource);
            }
            catch (Exception ex)
            {
                // Lookup failures are logged and swallowed, which leaves the page usable without a
                // result target.
                Logger.LogException(LogLevel.Information, ex);
            }

            return null;
        }

        public bool PrintedNameIsVisible
        {
            get => _printedNameIsVisible;
            set => SetProperty(ref _printedNameIsVisible, value);
        }

        public string PrintedName
        {
            get => _printedName;
            set => SetProperty(ref _printedName, value);
        }

        public string ButtonName
        {
            get => _buttonName;
            set => SetProperty(ref _buttonName, value);
        }

        public async Task ExecuteSignatureSave()
        {
            IsBusy = true;
            Logger.LogMessage(LogLevel.Verbose, $"Button Clicked: Text - {nameof(Mobile.Core.Resources.Strings.Complete)}, ViewModel - {nameof(SignaturePageViewModel)}");

            // When validation fails, IsBusy is reset and the method returns before the image is
            // requested or the step completes.
            if (!await ValidatePage())
            {
                IsBusy = false;
                return;
            }

            // The strokes are fetched again after validation and copied into concrete lists.
            var signature = ConvertSignatureTypes(GetSignatureStrokes());
            var signatureAsByteArray = await GetSignatureByte();
            // The hook sees the signature first and the container is filled next, so both happen
            // before CompleteStep runs.
            SaveSignature(signature);
            SetResult(signature, signatureAsByteArray);
            await _step.CompleteStep(true);
            IsBusy = false;
        }

        private List<List<Point>> ConvertSignatureTypes(IEnumerable<IEnumerable<Point>> signatureStrokes)
        {
            var returnSignature = new List<List<Point>>(0);

            // The source is first copied into a list, so it is enumerated once, and each stroke is
            // then copied into its own List<Point>.
            foreach (var item in new List<IEnumerable<Point>>(signatureStrokes))
            {
                returnSignature.Add(new List<Point>(item));
            }

            return returnSignature;
        }

        private async Task<bool> ValidatePage()
        {
            var isBlank = GetSignatureIsBlank();
            var signatureStrokes = GetSignatureStrokes();

            // A blank pad, a null stroke sequence or an empty one all count as a missing
            // signature, and the printed-name check runs only after this passes.
            if (isBlank || signatureStrokes == null || !signatureStrokes.Any())
            {
                await AlertService.DisplayOKAlert(Title, Strings.SignatureIsRequired);
                return false;
            }

            // A printed name is required only when the field is shown, and whitespace alone fails
            // the check.
            if (PrintedNameIsVisible && string.IsNullOrWhiteSpace(PrintedName))
            {
                await AlertService.DisplayOKAlert(Title, Strings.PrintedNameIsRequired);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empty here; an override receives the copied strokes before the result is set and the
        /// step completes.
        /// </summary>
        protected virtual void SaveSignature(List<List<Point>> signature)
        {
        }

        private void SetResult(List<List<Point>> signature, byte[] signatureAsImage)
        {
            // Writes into the object the data source property returned, so any holder of that
            // object sees the printed name, strokes and image.
            if (_signatureResult != null)
            {
                _signatureResult.PrintedName = PrintedName;
                _signatureResult.Signature = signature;
                _signatureResult.SignatureImage = signatureAsImage;
            }
        }

        public class SignaturePageConfig : StepConfig
        {
            public bool PrintedNameIsVisible { get; set; }

            public string DefaultPrintedName { get; set; }

            public string DefaultButtonName { get; set; }

            public string DataSourceSignatureResult { get; set; }

            /// <summary>
            /// The button name defaults to an empty string and the result property name to null,
            /// which skips the data-source lookup.
            /// </summary>
            public SignaturePageConfig(bool printedNameIsVisible, string defaultPrintedName, string defaultButtonName = "", string dataSourceSignatureResult = null)
            {
                PrintedNameIsVisible = printedNameIsVisible;
                DefaultPrintedName = defaultPrintedName;
                DefaultButtonName = defaultButtonName;
                DataSourceSignatureResult = dataSourceSignatureResult;
            }
        }

        public class SignatureResultContainer
        {
            public string PrintedName { get; set; }

            public List<List<Point>> Signature { get; set; }

            public byte[] SignatureImage { get; set; }

            public SignatureResultContainer()
            {
                // Starts in the cleared state, with an empty name, an empty stroke list and no
                // image.
                Clear();
            }

            public void Clear()
            {
                PrintedName = string.Empty;
                Signature = new List<List<Point>>();
                SignatureImage = null;
            }
        }
    }
}
