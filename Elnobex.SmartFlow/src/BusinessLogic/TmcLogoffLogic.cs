using System.Threading.Tasks;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.BusinessLogic
{
    /// <summary>
    /// Logs the driver off. When the end of shift task is set up, the driver does it first and
    /// confirms the logoff at its end; otherwise the driver just confirms.
    /// </summary>
    public class TmcLogoffLogic : ITmcLogoffLogic
    {
        private readonly ISmartflowApp _app;
        private readonly IAlertService _alertService;
        private readonly ILogoffNavigator _logoffNavigator;

        public TmcLogoffLogic(ISmartflowApp app, IAlertService alertService, ILogoffNavigator logoffNavigator)
        {
            _app = app;
            _alertService = alertService;
            _logoffNavigator = logoffNavigator;
        }

        public async Task<bool> DriverLogoffAsync()
        {
            var endOfShiftTask = OnShiftMenuViewModel.GetEndOffShiftTask();
            if (endOfShiftTask != null)
            {
                _app.PushWorkflow(new DriverShiftLogOffFlow(endOfShiftTask), true);
                return true;
            }

            if (!await _alertService.DisplayAreYouSureAlert(Strings.AreYouSureLogout))
            {
                return false;
            }

            await _logoffNavigator.LogOffAsync();
            return true;
        }
    }
}
