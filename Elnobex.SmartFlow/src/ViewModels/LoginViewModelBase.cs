/*
 * Shared base for the login view models. It builds LoginCommand over the abstract
 * ExecuteLoginCommandAsync and manages the language flag. On each appearance, the flag for the
 * current UI culture is looked up. Tapping the flag while the page is not busy, and while no
 * earlier tap is still running, animates the label and pushes the language selection page.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.ViewModels
{
    public abstract class LoginViewModelBase : StepViewModelBase
    {
        private string _languageFlag;

        /// <summary>
        /// Maps culture names to flag characters. A culture outside this table gets no flag, which
        /// makes CanChangeLanguage false.
        /// </summary>
        private readonly Dictionary<string, string> flags = new Dictionary<string, string>
        {
            {"en-GB", "🇬🇧" },
            {"fr-FR", "🇫🇷" },
            {"de-DE", "🇩🇪" },
            {"es-ES", "🇪🇸" },
            {"pl-PL", "🇵🇱" },
            {"it-IT", "🇮🇹" },
            {"cs-CZ", "🇨🇿" },
        };


        protected LoginViewModelBase(Step step, ViewModelParameter parms) : base(step, parms)
        {
            LoginCommand = new Command(async () => await ExecuteLoginCommandAsync());

            SelectLanguageCommand = new Command<object>(async (x) => await SelectLanguageAsync(x));
            _languageFlag = null;
            _flagTapped = false;
        }

        /// <summary>
        /// False on Lollipop and on iOS 14, where the material placeholder is treated as
        /// unsupported.
        /// </summary>
        public bool SupportsMaterialPlaceholder => !PlatformVersionHelper.IsLollipop && !PlatformVersionHelper.IsIOS14;
        public bool DoesNotSupportMaterialPlaceholder => !SupportsMaterialPlaceholder;

        public string LanguageFlag
        {
            get => _languageFlag;
            set => SetProperty(ref _languageFlag, value);
        }

        private bool _flagTapped;
        private bool CanTapFlag
        {
            get
            {
                return IsNotBusy && _flagTapped == false;
            }
        }

        public bool CanChangeLanguage => _languageFlag != null;

        public ICommand SelectLanguageCommand { get; }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The flag of the app's language; one with no flag leaves the language as it is.
            LanguageFlag = flags.TryGetValue(System.Globalization.CultureInfo.CurrentUICulture.Name, out var flag) ? flag : null;
            // CanChangeLanguage is computed from the field, so its change is raised by hand after
            // LanguageFlag is set.
            OnPropertyChanged(nameof(CanChangeLanguage));
        }

        private async Task SelectLanguageAsync(object flag)
        {
            if (!CanTapFlag) { return; }

            // Set before the animation and navigation awaits, so a second tap during them returns
            // early. It is cleared only after the push completes.
            _flagTapped = true;

            // The command parameter must be a Label, because this cast throws for any other type.
            var f = (Label)flag;
            
            await f.ScaleTo(0.8, 100);
            await f.ScaleTo(1, 100);

            var defaultParams = IoC.ServiceLocator.Resolve<SelectLanguageViewModel>();
            var page = PageFactory.GetPage<SelectLanguageViewModel>(defaultParams);

            await NavigationService.Push(page);

            _flagTapped = false;
        }

        public ICommand LoginCommand { get; }
        protected abstract Task ExecuteLoginCommandAsync();
 
    }
}
