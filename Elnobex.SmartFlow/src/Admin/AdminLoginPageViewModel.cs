using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Admin
{
    /// <summary>
    /// Asks for the admin PIN, the same daily PIN as the supervisor override.
    /// </summary>
    public class AdminLoginPageViewModel : ViewModelBase, IAdminLogin
    {
        private string _pin;

        public AdminLoginPageViewModel(ViewModelParameter parms) : base(parms)
        {
            Title = Strings.AdminMenu;
            LoginCommand = new Command(async () => await ExecuteLoginAsync());
        }

        public event EventHandler LoginSuccessEvent;

        public string Pin
        {
            get => _pin;
            set => SetProperty(ref _pin, value);
        }

        public ICommand LoginCommand { get; }

        private async Task ExecuteLoginAsync()
        {
            var adminPin = new PinValidationViewModel.MdtPinGenerator().GeneratePin();

            if (Pin != adminPin)
            {
                Logger.LogMessage(LogLevel.Warning, "Admin login failed");
                await AlertService.DisplayOKAlert(Title, Strings.LoginError);
                return;
            }

            // The PIN is not kept for the next time the page is shown.
            Pin = null;
            await NavigationService.Pop();
            LoginSuccessEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
