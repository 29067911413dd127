/*
 * Backs a workflow step that asks whether to log off. The No command cancels the running workflow
 * through the app object from the service locator, and the Yes command awaits the log-off
 * navigator. Both handlers raise IsBusy while they run, log any exception at error level instead
 * of letting it escape, and clear IsBusy in finally.
 */
using System;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using System.Windows.Input;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Helpers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class LogOffConfirmViewModel : StepViewModelBase
    {
        public ICommand YesCommand { get; private set; }
        public ICommand NoCommand { get; private set; }

        public LogOffConfirmViewModel(Step step, ViewModelParameter parms) : base(step, parms)
        {
            NoCommand = new Command(CancelLogoff);
            // The async lambda lets Command run ConfirmLogOff, and ConfirmLogOff catches every
            // exception itself, so none reach the command.
            YesCommand = new Command(async () => await ConfirmLogOff());
        }

        private void CancelLogoff()
        {
            try
            {
                IsBusy = true;

                IoC.ServiceLocator.Resolve<ISmartflowApp>().CancelWorkflow();

                return;
            }
            catch(Exception ex)
            {
                Logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, ex);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ConfirmLogOff()
        {
            try
            {
                IsBusy = true;
                await IoC.ServiceLocator.Resolve<LogoffNavigator>().LogOffAsync();
                return;
            }
            catch (Exception ex)
            {
                Logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, ex);
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
