/*
 * Manages the configured host systems stored in Couchbase, sorted by name and reloaded whenever
 * the page appears so changes made on pushed pages show up. Tapping a row records it as the last
 * selected system and opens an action menu. Every menu action then works on that remembered
 * system: test its connection, make it active, edit, share, or delete it along with its related
 * stored documents. A separate command pushes the provisioning page to add a new system.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Menu;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.Mobile.IocContainer;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using MenuItem = Elnobex.Mobile.Core.Menu.MenuItem;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SelectSystemViewModel : ViewModelBase
    {
        private readonly IHostSystemHandler _hostSystemHandler;
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly ISmartflowApp _app;
        private HostSystem _lastSelectedSystem;
        private List<HostSystem> _systems;
        /// <summary>
        /// Copied, together with PrepareUris, into each details view model built by GetDetailsVm.
        /// </summary>
        public bool IsLaunchedFromAdminMenu { get; set; }

        public SelectSystemViewModel(ViewModelParameter parms, IHostSystemHandler hostSystemHandler, ISmartflowApp app) : base(parms)
        {
            _hostSystemHandler = hostSystemHandler;
            _couchbaseDataService = DataServiceProxy.CouchbaseDataService;
            _app = app;
            Title = Strings.Systems;
            AddNewSystemCommand = new Command(async () => await ExecuteAddNewSystemAsync());
            Systems = GetSystems();
            InitMenu();
        }

        private void InitMenu()
        {
            // Only iOS gets cancel button text; the menu title is filled in on each tap from the
            // chosen system's name.
            Menu = new PageMenu(Logger, _app)
            {
                CancelButtonText = Device.RuntimePlatform == Device.iOS ? Strings.Cancel : null,
                MenuTitle = null,
                MenuItems = new List<MenuItem>
                {
                    new MenuItem(Strings.Test, new Command(async () => await ExecuteTestSystemConnectionAsync())),
                    new MenuItem(Strings.Select, new Command(ExecuteSelectSystem)),
                    new MenuItem(Strings.Edit, new Command(async ()  => await ExecuteEditSystemAsync())),
                    new MenuItem(Strings.Delete, new Command(async () => await ExecuteDeleteSystemAsync())),
                    new MenuItem(Strings.Share, new Command(async () => await ExecuteShareSystemAsync()))
                }
            };
        }

        public HostSystem SelectedSystem
        {
            get => null;
            set
            {
                // Null values are ignored, so clearing the selection neither changes the
                // remembered system nor opens the menu.
                if (value != null)
                {
                    _lastSelectedSystem = value;
                    Menu.MenuTitle = _lastSelectedSystem.Name;
                    Menu.OpenMenuAsync();
                    // The list reads the selection back as null, so the same row can be tapped again.
                    OnPropertyChanged(nameof(SelectedSystem));
                }
            }
        }

        public List<HostSystem> Systems
        {
            get => _systems;
            private set => SetProperty(ref _systems, value);
        }

        public ICommand AddNewSystemCommand { get; private set; }

        public bool PrepareUris { get; set; }

        private async Task ExecuteAddNewSystemAsync()
        {
            // Resolves the provisioning view model from the container and pushes its page.
            var systemProvisioningVM = (SystemProvisioningViewModel)IoC.ServiceLocator.Resolve(typeof(SystemProvisioningViewModel));
            var page = PageFactory.GetPage(systemProvisioningVM);

            await NavigationService.Push(page);
        }

        /// <summary>
        /// Copies both of this page's flags onto a freshly resolved details view model.
        /// </summary>
        private SystemDetailsViewModel GetDetailsVm()
        {
            var vm = IoC.ServiceLocator.Resolve<SystemDetailsViewModel>();
            vm.IsLaunchedFromAdminMenu = IsLaunchedFromAdminMenu;
            vm.PrepareUris = PrepareUris;
            return vm;
        }

        private void ExecuteSelectSystem()
        {
            HostSystemActivator hostSystemActivator = new HostSystemActivator(_couchbaseDataService);
            hostSystemActivator.SetActiveSystem(_lastSelectedSystem);
        }

        /// <summary>
        /// Editing always sets PrepareUris to true, whatever this page's own setting. The system is
        /// handed over after the page is built and before it is pushed.
        /// </summary>
        private async Task ExecuteEditSystemAsync()
        {
            var vm = GetDetailsVm();
            vm.PrepareUris = true;
            var page = PageFactory.GetPage(vm);
            vm.SetSystem(_lastSelectedSystem);
            await NavigationService.Push(page);
        }

        private async Task ExecuteDeleteSystemAsync()
        {
            // The active system cannot be deleted; the user is told and nothing changes.
            if (_lastSelectedSystem.IsActive)
            {
                await AlertService.DisplayOKAlert(Strings.DeleteSystem, Strings.CannotDeleteTheActiveSystem);
                return;
            }

            if (!await AlertService.DisplayAreYouSureAlert(Strings.DeleteSystem)) return;

            // The list drops every entry sharing the selected system's name, but stored data is
            // removed by Id. That is the preference group "Tmc." plus the Id (for example "Tmc.42"
            // for Id 42), then the task definitions, vehicle profiles, service connection, clauses
            // and finally the system record, each under the key derived from that Id.
            Systems = Systems.Where(x => x.Name != _lastSelectedSystem.Name).ToList();
            IoC.ServiceLocator.Resolve<IPreferencesWrapper>().Clear("Tmc." + _lastSelectedSystem.Id);
            _couchbaseDataService.Delete(EntityBase<TaskDefinitions>.KeyForId( _lastSelectedSystem.Id));
            _couchbaseDataService.Delete(EntityBase<VehicleProfiles>.KeyForId( _lastSelectedSystem.Id));
            _couchbaseDataService.Delete(EntityBase<ServiceConnection>.KeyForId( _lastSelectedSystem.Id));
            _couchbaseDataService.Delete(EntityBase<Clauses>.KeyForId( _lastSelectedSystem.Id));
            _couchbaseDataService.Delete(EntityBase<HostSystem>.KeyForId( _lastSelectedSystem.Id));
        }

        /// <summary>
        /// IsBusy covers only the test; the alert reporting success or failure is titled with the
        /// page title.
        /// </summary>
        private async Task ExecuteTestSystemConnectionAsync()
        {
            IsBusy = true;

            if (!await _hostSystemHandler.TestSystem(_lastSelectedSystem))
            {
                await AlertService.DisplayOKAlert(Title, Strings.TestFailed);
            }
            else
            {
                await AlertService.DisplayOKAlert(Title, Strings.TestSucceeded);
            }

            IsBusy = false;
        }

        private async Task ExecuteShareSystemAsync()
        {
            // The system is given to the resolver under the name "selectedSystem".
            var vm = IoC.ServiceLocator.Resolve<ShareSystemDetailsViewModel>("selectedSystem", _lastSelectedSystem);
            var page = PageFactory.GetPage(vm);
            await NavigationService.Push(page);
        }

        /// <summary>
        /// Reads every HostSystem document and orders them by Name.
        /// </summary>
        private List<HostSystem> GetSystems()
        {
            return _couchbaseDataService.GetAll<HostSystem>().OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Reloads so that systems added, edited or deleted on other pages appear on return.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            Systems = GetSystems();
        }
    }
}
