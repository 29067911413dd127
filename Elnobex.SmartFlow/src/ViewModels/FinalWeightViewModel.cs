using System.Globalization;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using static Elnobex.SmartFlow.Workflows.BulkDeliveryWeightFlow;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// Ensures the FinalWeightViewModel can be bound
    /// </summary>
    public class FinalWeightViewModel : StepViewModelBase
    {
        /// <summary>
        /// Contains all necessary flow data
        /// </summary>
        private readonly FlowData _data;

        /// <summary>
        /// Commands are created before the config is read, so they exist even if the cast of
        /// step.Config fails; they only touch _data when executed.
        /// </summary>
        public FinalWeightViewModel(Step step, ViewModelParameter parms) : base(step, parms)
        {
            SetEmptyWeightCommand = new Command(SetEmptyWeight);

            SetFullWeightCommand = new Command(SetFullWeight);

            // The step config must be a FinalWeightViewModelConfig, otherwise the cast throws and
            // the view model cannot be built.
            _data = ((FinalWeightViewModelConfig)step.Config).Data;
        }

        /// <summary>
        /// A command to execute when the empty weight button is selected
        /// </summary>
        public ICommand SetEmptyWeightCommand { get; private set; }
        
        /// <summary>
        /// A command to execute when the full weight button is selected
        /// </summary>
        public ICommand SetFullWeightCommand { get; private set; }
        
        /// <summary>
        /// Sets the weight to the average empty weight
        /// </summary>
        private void SetEmptyWeight()
        {
            // Formatted with the current culture, so the decimal separator follows the device
            // settings; anything parsing VehicleGrossWeight must use the same culture.
            _data.VehicleGrossWeight = _data.MinimumWeight.ToString(CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// Sets the weight to the average full weight
        /// </summary>
        private void SetFullWeight()
        {
            // Same culture rule as the empty weight: the stored text follows the device's number
            // format.
            _data.VehicleGrossWeight = _data.MaximumWeight.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Carries the shared FlowData into the step so the chosen weight is written straight into
        /// the flow, not into a copy held by this view model.
        /// </summary>
        public class FinalWeightViewModelConfig : StepConfig
        {
            /// <summary>
            /// Initialises config with flow data
            /// </summary>
            /// <param name="data"></param>
            public FinalWeightViewModelConfig(FlowData data)
            {
                Data = data;
            }
            
            /// <summary>
            /// The flow data
            /// </summary>
            public FlowData Data { get; set; }
        }
    }
}
