/*
 * Brings up the vehicle platform when the driver card login flow starts. It initializes the
 * controller and then starts handling platform state changes. A VehiclePlatformException is logged
 * as a warning and swallowed, so the flow goes on without the platform. Its dependencies are
 * injected through the constructor.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.VehiclePlatform;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class LoginByDriverCardLogic : BaseLogic
    {
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private readonly IVehiclePlatformConnectionHelper _vehiclePlatformConnectionHelper;
        
        public LoginByDriverCardLogic(IVehiclePlatformController vehiclePlatformController, IVehiclePlatformConnectionHelper vehiclePlatformConnectionHelper, BaseLogicParameters parameters) : base(parameters)
        {
            _vehiclePlatformController = vehiclePlatformController;
            _vehiclePlatformConnectionHelper = vehiclePlatformConnectionHelper;
        }
        
        public void OnStartingLoginByDriverCardFlow(WorkflowArgs workflowArgs)
        {
            try
            {
                Logger.LogMessage(LogLevel.Info,"Initialize Vehicle Platform");
                // If Init throws, state-change handling is never started. Exceptions other than
                // VehiclePlatformException propagate to the caller.
                _vehiclePlatformController.Init();
                _vehiclePlatformConnectionHelper.StartPlatformStateChangedEventHandling();
            }
            catch (VehiclePlatformException ex)
            {
                Logger.LogException(LogLevel.Warn,ex);
            }
        }
    }
}
