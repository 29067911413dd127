/*
 * Displays a provisioning code handed in by the caller and offers a Done action that navigates
 * back.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Helpers;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class ProvisioningCodeViewModel : ViewModelBase
    {
        private readonly ILogger _logger;

        private string _generatedProvisioningCode;

        public ICommand DoneCommand { get; }

        public string GeneratedProvisioningCode
        {
            get => _generatedProvisioningCode;
            set => SetProperty(ref _generatedProvisioningCode, value);
        }

        public ProvisioningCodeViewModel(ViewModelParameter parms, string provisioningCode) : base(parms)
        {
            _logger = parms.Logger;

            Title = Strings.ProvisioningCode;
            GeneratedProvisioningCode = provisioningCode;
            DoneCommand = new Command(async () => await OnDoneCommand());
        }

        /// <summary>
        /// Pop is called with 2, so Done goes back two pages rather than one. IsBusy is set for the
        /// duration of the navigation and cleared once it finishes.
        /// </summary>
        private async Task OnDoneCommand()
        {
            IsBusy = true;

            _logger.LogMessage(LogLevel.Debug, "Done button clicked");

            await NavigationService.Pop(2);

            IsBusy = false;
        }
    }
}
