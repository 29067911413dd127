/*
 * Pushes the admin PIN page and waits for its success event to open the admin menu. The login view
 * model pops its own page before raising the event, so the menu opens over the page below it.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Navigation;

namespace Elnobex.SmartFlow.Admin
{
    /// <summary>
    /// Shows the admin login, and the admin menu once the PIN is accepted.
    /// </summary>
    public class AdminMenuHelper : IAdminMenuHelper
    {
        private readonly IPageFactory _pageFactory;
        private readonly INavigationService _navigationService;
        private readonly IAdminMenuBuilder _adminMenuBuilder;

        public AdminMenuHelper(IPageFactory pageFactory, INavigationService navigationService, IAdminMenuBuilder adminMenuBuilder)
        {
            _pageFactory = pageFactory;
            _navigationService = navigationService;
            _adminMenuBuilder = adminMenuBuilder;
        }

        public async Task ShowAdminLogon()
        {
            var viewModel = IoC.ServiceLocator.Resolve<AdminLoginPageViewModel>();
            viewModel.LoginSuccessEvent += OnLoginSuccess;

            var page = _pageFactory.GetPage(viewModel);
            await _navigationService.Push(page);
        }

        /// <summary>
        /// Unsubscribes first so this view model does not keep a handler. The handler is removed
        /// only on success, since a failed login raises nothing.
        /// </summary>
        private async void OnLoginSuccess(object sender, EventArgs e)
        {
            ((AdminLoginPageViewModel)sender).LoginSuccessEvent -= OnLoginSuccess;
            await _adminMenuBuilder.BuildAdminMenu().OpenMenuAsync();
        }
    }
}
