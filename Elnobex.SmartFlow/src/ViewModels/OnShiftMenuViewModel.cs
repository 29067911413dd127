/*
 * Drives the on-shift menu with two actions. One action starts journey execution by installing a
 * newly built vehicle-logon workflow in the app. The other logs the driver off through the
 * injected logoff logic while IsBusy is raised. A static helper returns the end-of-shift task only
 * when it contains the DigiCard removal activity, so callers get null when either is missing.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Workflows;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class OnShiftMenuViewModel : ViewModelBase
    {
        public const string EndOffShiftTask = "End of Shift Act.";
        public const string DigiCardRemovalActivity = "DigiCard Removal";
        private readonly ITmcLogoffLogic _tmcLogoffLogic;

        public OnShiftMenuViewModel(ViewModelParameter parms, ITmcLogoffLogic tmcLogoffLogic) : base(parms)
        {
            _tmcLogoffLogic = tmcLogoffLogic;
            Title = Strings.OnShiftMenu;
            JourneyExecutionCommand = new Command(ExecuteJourney);
            LogoffCommand = new Command(async () => await Logoff());
        }
        
        public ICommand JourneyExecutionCommand { get; }
        
        public ICommand LogoffCommand { get; }
        
        private async Task Logoff()
        {
            Logger.LogMessage(LogLevel.Info, $"Button Clicked: Text - {Strings.Logoff}, ViewModel - {nameof(OnShiftMenuViewModel)}");
            // IsBusy stays set while the driver logoff is awaited and is cleared once that call
            // returns.
            IsBusy = true;
            await _tmcLogoffLogic.DriverLogoffAsync();
            IsBusy = false;
        }

        public static TaskDefinition GetEndOffShiftTask()
        {
            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var endOffShift = taskHelper.GetTaskFromName(EndOffShiftTask);
            if (endOffShift != null)
            {
                var digiCardRemoval = taskHelper.GetActivityByNameFromTask(DigiCardRemovalActivity, endOffShift);
                // An activity that is null or has a null, empty or whitespace name counts as
                // absent, so the task is returned only when that activity really exists.
                if (!string.IsNullOrWhiteSpace(digiCardRemoval?.Name))
                {
                    return endOffShift;
                }
            }
            return null;
        }
        
        private void ExecuteJourney()
        {
            Logger.LogMessage(LogLevel.Info, $"Button Clicked: Text - {Strings.JourneyExecution}, ViewModel - {nameof(OnShiftMenuViewModel)}");
            var workflow = new JourneyLogonByVehicleFlow();
            IoC.ServiceLocator.Resolve<ISmartflowApp>().SetWorkflow(workflow, true);
        }
    }
}
