using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Admin
{
    /// <summary>
    /// Asks for the admin PIN, the per-system Admin.Pin setting. With no PIN configured nobody can
    /// log in as admin.
    /// </summary>
    public class AdminLoginPageViewModel : ViewModelBase, IAdminLogin
    {
        private const string AdminPinKey = "Admin.Pin";

        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IHostSystemProvider _hostSystemProvider;
        private string _pin;

        public AdminLoginPageViewModel(ViewModelParameter parms, IPreferencesWrapper preferencesWrapper, IHostSystemProvider hostSystemProvider) : base(parms)
        {
            _preferencesWrapper = preferencesWrapper;
            _hostSystemProvider = hostSystemProvider;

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
            var adminPin = _preferencesWrapper.Get(AdminPinKey, string.Empty, _hostSystemProvider.ActiveSystemId);

            if (string.IsNullOrEmpty(adminPin) || Pin != adminPin)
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
