/*
 * Asks which product a vehicle last carried and checks it against a compatibility matrix before
 * bulk loading continues. The constructor derives the product being loaded from the first
 * consignment detail and builds the selectable list from the matrix. It also preselects any
 * previous product already held in the shared BulkLoadingFlowData. Selecting a row enables
 * completion. The check command reads the matrix cell and asks for a supervisor override when the
 * products are incompatible. It then writes the chosen product and its compatibility back to the
 * flow data and completes the step with "pass" or "fail".
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Workflows;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class PreviousGoodsCheckViewModel : StepViewModelBase
    {
        /// <summary>
        /// Supplies the matrix plus a regex pattern and replacement that turn a consignment detail
        /// reference into the product code looked up in the matrix.
        /// </summary>
        public class PreviousGoodsCheckPageConfig : StepConfig
        {
            public PreviousGoodsMatrix PreviousGoodsMatrix { get; set; }

            public string ProductCodeReplacementPattern { get; set; }

            public string ProductCodeReplacementText { get; set; }

            public PreviousGoodsCheckPageConfig(PreviousGoodsMatrix previousGoodsMatrix, string productCodeReplacePattern, 
                string productCodeReplacementText )
            {
                PreviousGoodsMatrix = previousGoodsMatrix;
                ProductCodeReplacementPattern = productCodeReplacePattern;
                ProductCodeReplacementText = productCodeReplacementText;
            }
        }

        private readonly BulkLoadingFlowData _workflowData;
        private readonly PreviousGoodsMatrix _previousGoodsMatrix;

        private bool _canCompleteStep;
        private int _previousGoodsListSelectedIndex = -1;
        
        public PreviousGoodsCheckViewModel(Step step, ViewModelParameter parms) : base(step, parms)
        {
            var config = (PreviousGoodsCheckPageConfig)step.Config;

            _workflowData = (BulkLoadingFlowData)DataSource;
            _previousGoodsMatrix = config.PreviousGoodsMatrix;

            // Any failure here, such as a consignment with no details or an invalid pattern,
            // leaves LoadingProduct empty instead of stopping the page. Example: pattern "^0+"
            // with replacement "" turns "00123" into "123".
            try
            {
                LoadingProduct = System.Text.RegularExpressions.Regex.Replace(
                    _workflowData.LoadingConsignment.Details[0].DetailRef,
                    config.ProductCodeReplacementPattern,
                    config.ProductCodeReplacementText);
            }
            catch (Exception)
            {
                LoadingProduct = "";
            }

            if (_previousGoodsMatrix!=null)
            {
                PreviousGoodsList = _previousGoodsMatrix.GetPreviousGoodsList();
            }
            else
            {
                PreviousGoodsList = new List<string>();
            }

            // FindIndex returns -1 when the stored product is not in the list, which leaves
            // completion disabled until the user picks a row.
            if (!string.IsNullOrEmpty(_workflowData.PreviousProduct))
            {
                PreviousGoodsListSelectedIndex = PreviousGoodsList.FindIndex(x => x.Equals(_workflowData.PreviousProduct));
            }

            CheckProductCommand = new Command(async () => await OnCheckProduct());

            CancelWorkflowWithoutConfirmation = true;
        }

        public ICommand CheckProductCommand { get; private set; }

        public string LoadingProduct { get; private set; }

        public List<string> PreviousGoodsList { get; private set; }

        /// <summary>
        /// Setting the index also drives CanCompleteStep: -1 means no selection and disables the
        /// step, while any row index enables it.
        /// </summary>
        public int PreviousGoodsListSelectedIndex
        {
            get => _previousGoodsListSelectedIndex;
            set
            {
                SetProperty(ref _previousGoodsListSelectedIndex, value);
                CanCompleteStep = value >= 0;
            }
        }

        /// <summary>
        /// Reads false while IsBusy is set, whatever the selection.
        /// </summary>
        public bool CanCompleteStep
        {
            get => IsNotBusy && _canCompleteStep;
            set => SetProperty(ref _canCompleteStep, value);
        }

        public string ProductCheckResult { get; private set; }

        private async Task OnCheckProduct()
        {
            Logger.LogMessage(Mobile.Logging.LogLevel.Debug,
                                    "Button Clicked: Text - " + Strings.OK +
                                    ", ViewModel - PreviousGoodsCheckViewModel");
            try
            {
                IsBusy = true;

                var productIsCompatible = CheckProductIsCompatible();

                // When the alert returns false the method exits without touching the flow data;
                // the finally block still clears IsBusy and the user can choose again.
                if (!productIsCompatible)
                {
                    var confirmSupervisorOverride = await ConfirmIncompatibleProduct();
                    if (confirmSupervisorOverride == false)
                        return;
                }
                
                // Reached both for compatible products and for overridden incompatible ones; the
                // stored compatibility flag tells the two apart.
                _workflowData.PreviousProduct = PreviousGoodsList[PreviousGoodsListSelectedIndex];

                if (productIsCompatible)
                {
                    ProductCheckResult = "pass";
                    _workflowData.PreviousProductIsCompatible = true;
                }
                else
                {
                    ProductCheckResult = "fail";
                    _workflowData.PreviousProductIsCompatible = false;
                }

                // The "pass" or "fail" string is handed to the step completion as its result.
                await CompleteStep(ProductCheckResult);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the row for the selected previous product, then the cell for LoadingProduct. Only
        /// a cell reading "pass" in any case, such as "Pass" or "PASS", counts as compatible; a
        /// missing cell or any other value, such as "fail", does not. Needs a selected index of 0
        /// or more.
        /// </summary>
        private bool CheckProductIsCompatible()
        {
            var selectedPreviousProduct = PreviousGoodsList[PreviousGoodsListSelectedIndex];
            var compatibilityList = _previousGoodsMatrix[selectedPreviousProduct];

            var productIsCompatible = false;

            if (compatibilityList.TryGetValue(LoadingProduct, out var productCompatibility))
            {
                if (productCompatibility.ToLowerInvariant().Equals("pass"))
                {
                    productIsCompatible = true;
                }
            }

            return productIsCompatible;
        }

        private async Task<bool> ConfirmIncompatibleProduct()
        {
            return await AlertService.DisplayAlert(Strings.IncompatibleProductsTitle, Strings.IncompatibleProductsMessage,
                Strings.SupervisorOverride,
                Strings.TryAgain);
        }
    }

}
