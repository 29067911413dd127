/*
 * Wires the app's screens, strings and layout templates into the shared mobile framework. View
 * model types are paired with the page types that display them, the app's string resource class is
 * registered with the localisation register, and templates are registered under string keys. The
 * class holds no state of its own; each method only forwards registrations to the object it is
 * given, so when they take effect depends on when the caller invokes them.
 */
using Elnobex.Mobile.CommonPages.Pages;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Pages;
using Elnobex.SmartFlow.Templates;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow
{
    public class Bootstrapper : IBootstrapper
    {
        /// <summary>
        /// Each call pairs one view model type, the first type argument, with one page type, the
        /// second. A view model not listed here gets no page from this method.
        /// </summary>
        public void RegisterPages(IPageFactory pageFactory)
        {
            pageFactory.RegisterView<LoginByUsernameViewModel, LoginByUsernamePage>();
            // The TMC username login reuses LoginByUsernamePage, the same page as the plain
            // username login, so a change to that page affects both login paths.
            pageFactory.RegisterView<LoginByTmcUsernameViewModel, LoginByUsernamePage>();
            pageFactory.RegisterView<LoginByDriverIdViewModel, LoginByDriverIdPage>();
            pageFactory.RegisterView<LoginByDriverCardViewModel, LoginByDriverCardPage>();
            pageFactory.RegisterView<JourneyLogonForTrailerViewModel, JourneyLogonForTrailerPage>();
            pageFactory.RegisterView<JourneyLogonViewModel, JourneyLogonPage>();
            pageFactory.RegisterView<OnShiftMenuViewModel, OnShiftMenuPage>();
            pageFactory.RegisterView<AdminLoginPageViewModel, AdminLoginPage>();
            pageFactory.RegisterView<SelectSystemViewModel, SelectSystemPage>();
            pageFactory.RegisterView<SystemDetailsViewModel, SystemDetailsPage>();
            pageFactory.RegisterView<PreviousGoodsCheckViewModel, PreviousGoodsCheckPage>();
            pageFactory.RegisterView<ClauseCodeViewModel, ClauseCodePage>();
            pageFactory.RegisterView<AbortJourneyPageViewModel, AbortJourneyPage>();
            pageFactory.RegisterView<AtCustomerViewModel, AtCustomerPage>();
            pageFactory.RegisterView<SiteListViewModel, SiteListPage>();
            pageFactory.RegisterView<SurveyViewModel, SurveyPage>();
            pageFactory.RegisterView<DataUploadViewModel, DataUploadPage>();
            pageFactory.RegisterView<LogOffConfirmViewModel, LogOffConfirmPage>();
            pageFactory.RegisterView<AppInfoPageViewModel, AppInfoPage>();
            pageFactory.RegisterView<SendDeviceLogsViewModel, SendDeviceLogsPage>();
            // FinalWeightViewModel is paired with EmptyPage rather than with a page of its own.
            pageFactory.RegisterView<FinalWeightViewModel, EmptyPage>();
            pageFactory.RegisterView<LoginByHaulierPinViewModel, LoginByHaulierPinPage>();
            pageFactory.RegisterView<OrdersViewModel, OrdersPage>();
            pageFactory.RegisterView<LoadingPageViewModel, LoadingPage>();
            pageFactory.RegisterView<ActionContainerMenuViewModel, ActionContainerMenu>();
            pageFactory.RegisterView<ItemRejectPageViewModel, ItemRejectPage>();
            pageFactory.RegisterView<CopyFilesViewModel, CopyFilesPage>();
            pageFactory.RegisterView<ManageMessageQueueViewModel, ManageMessageQueuePage>();
            pageFactory.RegisterView<SelectLanguageViewModel, SelectLanguagePage>();
            pageFactory.RegisterView<SelectStoreViewModel, SelectStorePage>();
            pageFactory.RegisterView<SystemProvisioningViewModel, SystemProvisioningPage>();
            pageFactory.RegisterView<ProvisioningCodeViewModel, ProvisioningCodePage>();
            pageFactory.RegisterView<ShareSystemDetailsViewModel, ShareSystemDetailsPage>();
            pageFactory.RegisterView<SimulateDigiTachoViewModel, SimulateDigiTachoPage>();
            pageFactory.RegisterView<ConfigureVehicleViewModel, ConfigureVehiclePage>();
            pageFactory.RegisterView<PermissionRationaleViewModel, PermissionRationalePage>();
            // The journey list is shown on the general CollectionViewPage rather than on a page
            // made for it.
            pageFactory.RegisterView<JourneyListViewModel, CollectionViewPage>();
            pageFactory.RegisterView<NavigationWarningViewModel, NavigationWarningPage>();
        }

        public void RegisterResources(ILocalisationRegister register)
        {
            // The Strings resource type is registered under the name "SmartFlow"; the name is a
            // plain string, so changing it changes the key these strings are filed under.
            register.RegisterResource("SmartFlow", typeof(Strings));
        }

        /// <summary>
        /// Each template type is registered under a key spelled the same as its class name. Because
        /// the key is a string literal, renaming a class does not update its key, and a mismatch
        /// would not be caught at compile time.
        /// </summary>
        public void RegisterTemplates(IPageFactory pageFactory)
        {
            pageFactory.RegisterTemplate<OneLineFrame>("OneLineFrame");
            pageFactory.RegisterTemplate<OneLineFrameWithInfo>("OneLineFrameWithInfo");
            pageFactory.RegisterTemplate<TwoByTwoFrame>("TwoByTwoFrame");
            pageFactory.RegisterTemplate<TextFrame>("TextFrame");
            pageFactory.RegisterTemplate<CenteredTextFrame>("CenteredTextFrame");
            pageFactory.RegisterTemplate<SingleEntry>("SingleEntry");
            pageFactory.RegisterTemplate<ImageView>("ImageView");
            pageFactory.RegisterTemplate<TwoLineFrame>("TwoLineFrame");
            pageFactory.RegisterTemplate<ListView>("ListView");
            pageFactory.RegisterTemplate<HeaderView>("HeaderView");
            pageFactory.RegisterTemplate<DetailView>("DetailView");
            pageFactory.RegisterTemplate<FourLineFrame>("FourLineFrame");
            pageFactory.RegisterTemplate<GridView>("GridView");
            pageFactory.RegisterTemplate<StackLayout>("StackLayout");
            pageFactory.RegisterTemplate<NumberPickerView>("NumberPickerView");
            pageFactory.RegisterTemplate<EditorView>("EditorView");
            pageFactory.RegisterTemplate<CollectionView>("CollectionView");
            pageFactory.RegisterTemplate<RefreshView>("RefreshView");
        }
    }
}
