/*
 * Shows an explanation before asking for background location access, then walks the user through
 * the system prompts. The constructor resolves each text from the step config, either as a literal
 * or as a Strings resource. It picks the visible buttons from the platform and the app-wide
 * HasAskedForBackgroundLocationPermission flag. Both commands set IsBusy and may request or report
 * permissions through the wrapper. Both end in LeavePage, which records that the question has been
 * asked and completes the workflow step. Because that flag is shared app state, a later visit on
 * Android shows only the Ok button.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Helpers;
using Elnobex.Mobile.Workflow;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class PermissionRationaleViewModel : StepViewModelBase
    {
        /// <summary>
        /// Only one permission kind is defined; for any other value ExecuteTurnOnCommandAsync
        /// requests nothing and leaves the page open.
        /// </summary>
        public enum PermissionType
        {
            LocationAlways = 1,
        }

        /// <summary>
        /// Settings read once by the constructor; each text may be a literal or a
        /// "Resource."-prefixed key, as resolved by GetResource.
        /// </summary>
        public class Config : StepConfig
        {
            public PermissionType Permission { get; set; }

            public string Title { get; set; }

            public string Rationale { get; set; }

            public string AndroidActionText { get; set; }

            public string IosActionText { get; set; }

            public Config()
            {
            }
        }

        private readonly Step _step;
        private readonly IPermissionsWrapper _permissionsWrapper;
        private readonly IRuntimePlatformWrapper _runtimePlatformWrapper;
        private readonly ISmartflowApp _app;

        private PermissionType _permissionType;
        private string _rationaleText;
        private string _okButtonText;
        private string _noThanksButtonText;
        private string _turnOnButtonText;
        private string _androidActionText;
        private string _iosActionText;

        public ICommand NoThanksCommand { get; }

        public ICommand TurnOnCommand { get; }

        public PermissionType Permission
        {
            get => _permissionType;
            set => SetProperty(ref _permissionType, value);
        }

        public string RationaleText
        {
            get => _rationaleText;
            set => SetProperty(ref _rationaleText, value);
        }

        public string OkButtonText
        {
            get => _okButtonText;
            set => SetProperty(ref _okButtonText, value);
        }

        public string NoThanksButtonText
        {
            get => _noThanksButtonText;
            set => SetProperty(ref _noThanksButtonText, value);
        }

        public string TurnOnButtonText
        {
            get => _turnOnButtonText;
            set => SetProperty(ref _turnOnButtonText, value);
        }

        public string AndroidActionText
        {
            get => _androidActionText;
            set => SetProperty(ref _androidActionText, value);
        }

        public string IosActionText
        {
            get => _iosActionText;
            set => SetProperty(ref _iosActionText, value);
        }

        public bool IsAndroid => _runtimePlatformWrapper.IsOnAndroid;

        public bool IsIos => _runtimePlatformWrapper.IsOnIos;

        /// <summary>
        /// Ok shows on iOS always, and on Android once the question has been asked; No Thanks and
        /// Turn On show only on Android before that, so on these two platforms exactly one set is
        /// visible. These values are computed on each read and raise no change notification here.
        /// </summary>
        public bool ShowOkButton => IsIos || _app.HasAskedForBackgroundLocationPermission;

        public bool ShowNoThanksButton => IsAndroid && !_app.HasAskedForBackgroundLocationPermission;

        public bool ShowTurnOnButton => IsAndroid && !_app.HasAskedForBackgroundLocationPermission;

        public PermissionRationaleViewModel(Step step, ViewModelParameter parms, IPermissionsWrapper permissionsWrapper, IRuntimePlatformWrapper runtimePlatformWrapper, ISmartflowApp app) : base(step, parms)
        {
            var config = (Config)step.Config;

            _step = step;
            _permissionsWrapper = permissionsWrapper;
            _runtimePlatformWrapper = runtimePlatformWrapper;
            _app = app;

            Title = GetResource(config.Title);
            RationaleText = GetResource(config.Rationale);
            // On Android, once the question has already been asked, this line reuses the iOS
            // action text from config; before that it uses the Android text.
            AndroidActionText = _app.HasAskedForBackgroundLocationPermission ? GetResource(config.IosActionText) : GetResource(config.AndroidActionText);
            IosActionText = GetResource(config.IosActionText);
            Permission = config.Permission;
            OkButtonText = Strings.PermissionRationale_Ok;
            NoThanksButtonText = Strings.PermissionRationale_NoThanks;
            TurnOnButtonText = Strings.PermissionRationale_TurnOn;
            NoThanksCommand = new Command(async () => await ExecuteNoThanksCommandAsync());
            TurnOnCommand = new Command(async () => await ExecuteTurnOnCommandAsync());
        }

        private async Task ExecuteNoThanksCommandAsync()
        {
            IsBusy = true;

            // A denied when-in-use result is reported only when No Thanks is actually offered,
            // that is on Android before the first ask.
            if (ShowNoThanksButton)
            {
                _permissionsWrapper.SendPermissionsSystemEvent<Permissions.LocationWhenInUse>(PermissionStatus.Denied);
            }

            await LeavePage();

            IsBusy = false;
        }

        private async Task ExecuteTurnOnCommandAsync()
        {
            var leavePage = false;

            IsBusy = true;

            // Always access is requested only after when-in-use is granted. If when-in-use is
            // refused, the page is left. If it is granted but Always is refused, leavePage stays
            // false and the user stays on this page.
            if (Permission == PermissionType.LocationAlways)
            {
                if (await RequestPermission<Permissions.LocationWhenInUse>())
                {
                    leavePage = await RequestPermission<Permissions.LocationAlways>();
                }
                else
                {
                    leavePage = true;
                }
            }

            if (leavePage)
            {
                await LeavePage();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Maps "Resource.Name" to the Strings entry Name for the current UI culture, so
        /// "Resource.Foo" looks up "Foo"; any other text is returned as given. Replace strips every
        /// occurrence of the prefix, not only the leading one.
        /// </summary>
        private static string GetResource(string name)
        {
            return name.StartsWith("Resource.") ? Strings.ResourceManager.GetString(name.Replace("Resource.", ""), System.Globalization.CultureInfo.CurrentUICulture) : name;
        }

        /// <summary>
        /// Each request result is reported as a system event whatever its status; only Granted
        /// counts as success.
        /// </summary>
        private async Task<bool> RequestPermission<T>() where T : Permissions.BasePermission, new()
        {
            var result = await _permissionsWrapper.RequestAsync<T>();
            _permissionsWrapper.SendPermissionsSystemEvent<T>(result);
            return result == PermissionStatus.Granted;
        }

        /// <summary>
        /// Common exit for both commands. It sets the shared flag on the first leave so later
        /// visits show the post-ask buttons, then completes the step.
        /// </summary>
        private async Task LeavePage()
        {
            if (!_app.HasAskedForBackgroundLocationPermission)
            {
                _app.HasAskedForBackgroundLocationPermission = true;
            }

            await _step.CompleteStep();
        }
    }
}
