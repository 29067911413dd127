/*
 * Validates the typed username and password, then sets them on the workflow step and completes it
 * through its "Default" route, timing that processing. The base class's LoginCommand calls
 * ExecuteLoginCommandAsync, which holds IsBusy true for the whole attempt. The Username and
 * Password properties raise change notifications through SetProperty so the view stays bound to
 * them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Services;
using Elnobex.SmartFlow.RmqService;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// View model for username and password logon; the credentials are handed to the workflow step
    /// as LoginDetails.
    /// </summary>
    public class LoginByTmcUsernameViewModel : LoginViewModelBase
    {
        /// <summary>
        /// The same step passed to the base constructor; it receives the credentials and is
        /// completed here.
        /// </summary>
        private readonly Step _step;

        private string _username;
        private string _password;

        public LoginByTmcUsernameViewModel(
            Step step,
            ViewModelParameter parms) : base(step, parms)
        {
            _step = step;
            Title = Strings.AppName;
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

        protected override async Task ExecuteLoginCommandAsync()
        {
            try
            {
                IsBusy = true;

                // Only null or empty values are rejected, so whitespace-only input is still passed
                // to the step.
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                {
                    await AlertService.DisplayOKAlert(Strings.TitleLoginFailure, Strings.ErrorUsernameOrPasswordCanNotBeIncorrectOrBlank);
                    // The finally block still runs on this early return, so IsBusy is cleared
                    // after the alert.
                    return;
                }

                // Timing starts only after validation, so rejected blank input is never timed; if
                // CompleteStep throws, this event is left uncompleted.
                var eventId = Logger.StartTimedEvent();

                // A new LoginDetails is built on each attempt, so values from an earlier attempt
                // are replaced rather than merged.
                _step.DataSource = new LoginDetails() { Username = Username, Password = Password };
                await _step.CompleteStep("Default");

                var eventProperties = new Dictionary<string, object> { { "Method", "LoginByTmcUsernameViewModel.ExecuteLoginCommandAsync" } };
                Logger.CompleteTimedEvent(eventId, "Processing", eventProperties);

                // The password is cleared only after the step completes; if CompleteStep throws,
                // it stays in the property.
                Password = string.Empty;
            }
            finally
            {
                // Reset here so the page leaves the busy state whether the step completes,
                // validation fails or CompleteStep throws.
                IsBusy = false;
            }
        }
    }
}
