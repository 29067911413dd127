/*
 * Requests a provisioning code for the selected host system and opens a page that shows it. The
 * command sets IsBusy around the work. The request combines a per-system stored preference with
 * the system's workflow id, name and base URL, and is posted through the micro-service client. The
 * returned code goes to a ProvisioningCodeViewModel resolved from the service locator, and that
 * view model's page is pushed. Any exception along the way is logged and reported with one OK
 * alert, so the command itself does not throw.
 */
using System;
using System.Windows.Input;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class ShareSystemDetailsViewModel : ViewModelBase
    {
        private readonly ILogger _logger;
        private readonly IMicroServiceClient _microServiceClient;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly HostSystem _selectedSystem;

        public ShareSystemDetailsViewModel(ViewModelParameter parms,
            IPreferencesWrapper preferencesWrapper,
            IMicroServiceClient microServiceClient,
            HostSystem selectedSystem) : base(parms)
        {
            _logger = parms.Logger;
            _preferencesWrapper = preferencesWrapper;
            _microServiceClient = microServiceClient;
            _selectedSystem = selectedSystem;

            Title = Strings.ShareSystemDetails;

            GenerateCodeCommand = new Command(async () => await OnGenerateCodeCommand());
        }

        public ICommand GenerateCodeCommand { get; }

        private async System.Threading.Tasks.Task OnGenerateCodeCommand()
        {
            IsBusy = true;

            await ExecuteGenerateCodeAsync();

            IsBusy = false;
        }

        private async System.Threading.Tasks.Task ExecuteGenerateCodeAsync()
        {
            try
            {
                // The organisation id comes from the "InstanceGuid" preference scoped to this
                // system's id, and falls back to an empty string when none is stored.
                var prov = await _microServiceClient.PostMobileProvisioningInfoAsync(new ProvisioningInfo
                {
                    OrganisationId = _preferencesWrapper.Get("InstanceGuid", string.Empty, _selectedSystem.Id),
                    WorkflowId = _selectedSystem.WorkflowId,
                    TmcSystemName = _selectedSystem.Name,
                    TmcSystemUrl = _selectedSystem.TmcBaseUrl
                });

                // The code is passed as the resolver argument named "provisioningCode". Navigation
                // happens only after the post returns without throwing.
                var viewModel =
                    IoC.ServiceLocator.Resolve<ProvisioningCodeViewModel>(
                        "provisioningCode", prov.Code);

                var page = PageFactory.GetPage(viewModel);
                await NavigationService.Push(page);
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
                await AlertService.DisplayOKAlert(Title, Strings.FailedToShareSystemDetails);
            }
        }
    }
}
