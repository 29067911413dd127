/*
 * Signs a Click and Collect user on, either with a username and password checked by TMC or through
 * single sign-on, and then picks the user's site. With one site, its ID goes into the user session
 * and reason codes are downloaded. With several sites, a store selection page is pushed and the
 * flow resumes in OnStoreSelectedAsync. After the reason codes arrive, the workflow is downloaded,
 * its config is loaded, the inactivity and messaging services are started and the step is
 * completed. Failures alert the user and run LogOffAsync, which fires a workflow trigger and also
 * signs out of SSO when SSO is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Barcode.Input;
using Xamarin.Forms;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Services;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Application;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.RmqService;
using Elnobex.Mobile.Communication.ResponseObjects;
using Xamarin.Essentials;
using Task = System.Threading.Tasks.Task;

namespace Elnobex.SmartFlow.ViewModels
{
    public class LoginByUsernameViewModel : LoginViewModelBase
    {
        private readonly ISmartflowApp _app;
        private readonly ISsoClient _ssoClient;
        private readonly IUserService _userService;
        private readonly IMupDataDownloader _mupDataDownloader;
        private readonly IWorkflowDownloader _workflowDownloader;
        private readonly ISmartFlowInactivityService _smartFlowInactivityService;
        private readonly IWorkflowConfigLoader _workflowConfigLoader;
        private readonly Step _step;

        private string _username;
        private string _password;
        /// <summary>
        /// Set once the SSO login has been started, so later appearances of the page do not start
        /// it again.
        /// </summary>
        private bool _initiated = false;
        private bool _isNativeLoginPageEnabled;

        public LoginByUsernameViewModel
        (
            Step step,
            ISmartflowApp app,
            ISsoClient ssoClient,
            IUserService userService,
            IMupDataDownloader mupDataDownloader,
            IWorkflowDownloader workflowDownloader,
            ViewModelParameter parms
        ) : base(step, parms)
        {
            _app = app;
            _ssoClient = ssoClient;
            _userService = userService;
            _mupDataDownloader = mupDataDownloader;
            _workflowDownloader = workflowDownloader;
            _step = step;
            // These two services come from the service locator rather than from the constructor
            // parameters.
            _smartFlowInactivityService = IoC.ServiceLocator.Resolve<ISmartFlowInactivityService>();
            _workflowConfigLoader = IoC.ServiceLocator.Resolve<IWorkflowConfigLoader>();
            Title = Strings.ClickAndCollect;
        }

        public string Username
        {
            get
            {
                return _username;
            }

            set
            {
                SetProperty(ref _username, value);
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                SetProperty(ref _password, value);
            }
        }

        /// <summary>
        /// IsBusy is cleared in finally, and the timed event is completed only when no exception
        /// escapes the stages.
        /// </summary>
        protected override async Task ExecuteLoginCommandAsync()
        {
            try
            {
                IsBusy = true;

                var eventId = Logger.StartTimedEvent();

                // Each stage returns false when it fails or when a store still has to be chosen.
                // Any alert or log-off is done inside that stage, so the chain simply stops at the
                // first false.
                var isAuthenticatedSuccessfully = await AuthenticateUserAsync();

                if (isAuthenticatedSuccessfully)
                {
                    // Reusing the flag means OnSuccessfulLoginAsync runs only when both the
                    // authentication and the reason code download succeed.
                    isAuthenticatedSuccessfully = await DownloadReasonCodesAsync();
                }

                if (isAuthenticatedSuccessfully)
                {
                    await OnSuccessfulLoginAsync();
                }

                var eventProperties = new Dictionary<string, object> { { "Method", "ExecuteLoginCommandAsync" } };
                Logger.CompleteTimedEvent(eventId, "Processing", eventProperties);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<bool> AuthenticateUserAsync()
        {
            // With SSO enabled, the SSO user ID is looked up in TMC and the user's sites are
            // fetched separately. Without SSO, the typed credentials are checked, and the sites
            // come back with the TMC user information.
            if (_ssoClient.IsSsoEnabled)
            {
                var isSsoUserValidated = await ValidateSsoUserInTmcAsync();
                if (isSsoUserValidated)
                {
                    return await GetUserSitesAsync();
                }
                return false;
            }

            return await AuthenticateUserInTmcAsync();
        }

        /// <summary>
        /// Called through the command handed to the store selection page. The chosen site becomes
        /// the only entry in SiteIds, and the login continues from the reason code download, as it
        /// does for a single-site user.
        /// </summary>
        public async Task OnStoreSelectedAsync(string userSiteId)
        {
            try
            {
                IsBusy = true;

                var eventId = Logger.StartTimedEvent();

                // if no store was selected then log the current user off
                if (string.IsNullOrWhiteSpace(userSiteId))
                {
                    await LogOffAsync();
                }
                else
                {
                    _app.MicroServiceUserSession.SiteIds = new List<string> { userSiteId };
                    var isAuthenticatedSuccessfully = await DownloadReasonCodesAsync();
                    if (isAuthenticatedSuccessfully)
                    {
                        await OnSuccessfulLoginAsync();
                    }
                }

                var eventProperties = new Dictionary<string, object> { { "Method", "OnStoreSelectedAsync" } };
                Logger.CompleteTimedEvent(eventId, "Processing", eventProperties);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// If the download or the config load fails, the alert and the log-off run, and the method
        /// returns before any service starts or the step completes.
        /// </summary>
        private async Task OnSuccessfulLoginAsync()
        {
            Logger.LogMessage(LogLevel.Debug, "User logged in successfully.");
            // IsLoggedIn is set before the workflow download and is cleared again, with a log-off,
            // if the download or the config load throws.
            _app.IsLoggedIn = true;
            try
            {
                await _workflowDownloader.DownloadWorkflow();
                await _workflowConfigLoader.LoadConfig();
            }
            catch (Exception ex)
            {
                await OnFailedDataDownload(Strings.TitleLoginFailure, Strings.ErrorApiUnexpectedBadRequest, ex);
                return;
            }
            
            // The inactivity service is started only when it is enabled, and the messaging service
            // is started before the step completes.
            if(_smartFlowInactivityService.IsInactivityServiceEnabled)
            {
                _smartFlowInactivityService.StartInactivityService(false);
            }

            IoC.ServiceLocator.Resolve<IRmqServiceController>().StartService();

            // CompleteStep is called with no outcome name here, while the driver and haulier
            // logins pass Default.
            await _step.CompleteStep();
        }

        /// <summary>
        /// Shared failure path: it logs the exception, waits for the user to close the alert and
        /// then logs off through LogOffAsync.
        /// </summary>
        private async Task OnFailedDataDownload(string errorTitle, string dialogMessage, Exception ex)
        {
            Logger.LogException(LogLevel.Error, ex);

            await AlertService.DisplayOKAlert(errorTitle, dialogMessage);

            await LogOffAsync();
        }

        /// <summary>
        /// Set in OnAppearing: false when SSO handles the login, and true when the username and
        /// password form is used.
        /// </summary>
        public bool IsNativeLoginPageEnabled
        {
            get
            {
                return _isNativeLoginPageEnabled;
            }
            set
            {
                SetProperty(ref _isNativeLoginPageEnabled, value);
            }
        }

        /// <summary>
        /// Authenticates the entered username and password with TMC
        /// </summary>
        private async Task<bool> AuthenticateUserInTmcAsync()
        {
            try
            {
                var eventId = Logger.StartTimedEvent();

                // Empty fields are rejected before any request is sent. Unlike the PIN logins,
                // whitespace-only text passes this check.
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                {
                    await AlertService.DisplayOKAlert(Strings.TitleLoginFailure, Strings.ErrorUsernameOrPasswordCanNotBeIncorrectOrBlank);
                    return false;
                }

                var tmcUserInformation = await _userService.AuthenticateUserInTmcV2Async(Username, Password);

                // A null result shows a validation error without logging off, unlike the exception
                // paths below.
                if (tmcUserInformation == null)
                {
                    await AlertService.DisplayOKAlert(Strings.TitleLoginFailure, Strings.ErrorValidatingUser);
                    return false;
                }

                // The user's full name falls back to the username when TMC returns none.
                _app.MicroServiceUserSession = new MicroServiceUserSession { Username = tmcUserInformation.Username, UsersFullName = tmcUserInformation.Fullname ?? tmcUserInformation.Username };

                // With several sites, this returns false after pushing the store page, and the
                // login waits for OnStoreSelectedAsync.
                if (!await ValidateUserSitesAsync(tmcUserInformation.Sites))
                {
                    return false;
                }

                var eventProperties = new Dictionary<string, object>
                {
                    {"Method", "LoginByUsernameViewModel.AuthenticateUserInTmcAsync"}
                };
                Logger.CompleteTimedEvent(eventId, "Communication", eventProperties);
            }
            catch (ApiException ex)
            {
                // API errors show the message carried by the exception, while connection loss and
                // other failures use fixed messages.
                await OnFailedDataDownload(Strings.TitleLoginFailure, ex.Message, ex);
                return false;
            }
            catch (NoConnectionException ex)
            {
                await OnFailedDataDownload(Strings.TitleLoginFailure, Strings.ErrorNoNetworkConnectivity, ex);
                return false;
            }
            catch (Exception ex)
            {
                await OnFailedDataDownload(Strings.TitleLoginFailure, Strings.ErrorApiUnexpectedBadRequest, ex);
                return false;
            }

            return true;
        }

        private async Task<bool> ValidateSsoUserInTmcAsync()
        {
            try
            {
                var eventId = Logger.StartTimedEvent();

                // An empty SSO user ID returns false with no alert and no log-off.
                var username = _ssoClient.ElnobexUserId;
                if (string.IsNullOrEmpty(username))
                {
                    return false;
                }

                // The session is replaced by the result of the TMC lookup, which is checked for
                // null below.
                _app.MicroServiceUserSession = await _userService.GetSsoUserInTmcAsync(username);

                var eventProperties = new Dictionary<string, object>
                {
                    {"Method", "LoginByUsernameViewModel.ValidateSsoUserInTmcAsync"}
                };
                Logger.CompleteTimedEvent(eventId, "Communication", eventProperties);

                // When no session comes back, the SSO client is logged off and false is returned
                // with no alert.
                if (_app.MicroServiceUserSession == null)
                {
                    _ssoClient.LogOff(true);
                }
                else
                {
                    return true;
                }
            }
            catch (ApiException ex)
            {
                await OnFailedDataDownload(Strings.TitleLoginFailure, ex.Message, ex);
            }
            catch (NoConnectionException ex)
            {
                await OnFailedDataDownload(Strings.TitleLoginFailure, Strings.ErrorNoNetworkConnectivity, ex);
            }
            catch (Exception ex)
            {
                await OnFailedDataDownload(Strings.TitleLoginFailure, Strings.ErrorValidatingSsoUser, ex);
            }

            return false;
        }

        private async Task<bool> GetUserSitesAsync()
        {
            try
            {
                var eventId = Logger.StartTimedEvent();

                var userSession = _app.MicroServiceUserSession;
                // Sites are fetched for the username in the session set by
                // ValidateSsoUserInTmcAsync, which returns true only when that session is not
                // null.
                var userSites = (await _userService.GetUserSitesAsync(userSession.Username)).ToList();

                var eventProperties = new Dictionary<string, object>
                {
                    {"Method", "LoginByUsernameViewModel.GetUserSitesAsync"}
                };
                Logger.CompleteTimedEvent(eventId, "Communication", eventProperties);

                if (!await ValidateUserSitesAsync(userSites))
                {
                    return false;
                }
            }
            catch (ApiException ex)
            {
                await OnFailedDataDownload(Strings.TitleErrorFetchingUserSites, ex.Message, ex);
                return false;
            }
            catch (Exception ex)
            {
                await OnFailedDataDownload(Strings.TitleErrorFetchingUserSites, Strings.ErrorGettingUserSite, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates that the user has been assigned to atleast 1 site;
        /// when there is more than 1 the store selection page is shown
        /// </summary>
        /// <returns>Returns True if a single site</returns>
        private async Task<bool> ValidateUserSitesAsync(IList<Site> userSites)
        {
            // Example: with no sites, the user gets an alert and is logged off. With three sites,
            // the store page is pushed with the list and a command that calls
            // OnStoreSelectedAsync. With exactly one site, its ID is stored in SiteIds and the
            // method returns true.
            if (userSites == null || !userSites.Any())
            {
                Logger.LogMessage(LogLevel.Debug, Strings.MessageNoSitesFoundForUser);
                await AlertService.DisplayOKAlert(Strings.ClickAndCollect, Strings.MessageNoSitesFoundForUser);
                await LogOffAsync();
                return false;
            }
            else if (userSites.Count > 1)
            {
                var storeSelectedCommand = new Command<string>(async (x) => await OnStoreSelectedAsync(x));
                // The store page's view model is resolved with the named parameters userSites and
                // storeSelectedCommand, which carry the site list and the callback.
                var defaultParams = IoC.ServiceLocator.Resolve<SelectStoreViewModel>("userSites", userSites, "storeSelectedCommand", storeSelectedCommand);
                var selectStorePage = PageFactory.GetPage<SelectStoreViewModel>(defaultParams);
                await NavigationService.Push(selectStorePage);
                return false;
            }
            else
            {
                // Both callers set MicroServiceUserSession before calling here, so SiteIds can be
                // written directly.
                _app.MicroServiceUserSession.SiteIds = new List<string> { userSites.First().Id };
            }
            return true;
        }

        /// <summary>
        /// Reason codes are downloaded once the site is known, on both the single-site path and the
        /// store selection path.
        /// </summary>
        private async Task<bool> DownloadReasonCodesAsync()
        {
            try
            {
                var eventId = Logger.StartTimedEvent();
                await _mupDataDownloader.DownloadReasonCodesAsync();

                var eventProperties = new Dictionary<string, object>()
                {
                    {"Method", "LoginByUsernameViewModel.DownloadReasonCodesAsync"}
                };
                Logger.CompleteTimedEvent(eventId, "Communication", eventProperties);
            }
            catch (ApiException ex)
            {
                // An ApiException without its own title falls back to a general service
                // communication title.
                var title = ex.Title ?? Strings.TitleErrorServiceCommunicationIssue;

                await OnFailedDataDownload(title, ex.Message, ex);
                return false;
            }
            catch (Exception ex)
            {
                await OnFailedDataDownload(Strings.TitleErrorFetchingReasonCodes, Strings.ErrorApiUnexpectedBadRequest, ex);
                return false;
            }

            return true;
        }

        private async Task LogOffAsync()
        {
            // Log-off runs as a workflow event trigger that names
            // OrderLogic.TriggerClickAndCollectLogOffAsync as its handler.
            var logoffTrigger = new Elnobex.Mobile.Workflow.EventTrigger
            {
                EventHandler = new MethodInfo
                {
                    DeclaringType = typeof(OrderLogic),
                    MethodName = nameof(OrderLogic.TriggerClickAndCollectLogOffAsync)
                }
            };

            await Step.Workflow.ExecuteTrigger(logoffTrigger);

            if (_ssoClient.IsSsoEnabled)
            {
                _ssoClient.LogOff(true);
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Only the SSO branch sets _initiated, so without SSO the native page flag is set
            // again on every appearance.
            if (_initiated)
            {
                return;
            }

            if(_ssoClient.IsSsoEnabled)
            {
                IsNativeLoginPageEnabled = false;
                _initiated = true;
                // ExecuteLoginCommandAsync is handed to the SSO client together with the menu.
                _ssoClient.Login(Menu, ExecuteLoginCommandAsync);
            }
            else
            {
                IsNativeLoginPageEnabled = true;
            }

            OnPropertyChanged(nameof(IsNativeLoginPageEnabled));
        }
    }
}
