/*
 * View model for entering a host system by hand, or editing one, with a list of service
 * connections to pick from. The constructor loads the connection list and then selects the
 * connection stored for the current host system. SetSystem switches to Edit mode and reloads the
 * fields and the selection from an existing system. Saving and testing both start by copying the
 * entered name, URL and workflow id onto HostSystem. Saving then validates, stores the system and
 * its service connection under the system's id, and either activates the system during first-time
 * setup or returns to the previous page.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SystemDetailsViewModel : SystemBaseViewModel
    {
        #region Fields

        private readonly ILogger _logger;

        private readonly Mobile.Core.Data.Couchbase.ICouchbaseDataService _couchbaseDataService;

        private readonly ISmartflowApp _app;

        /// <summary>
        /// Snapshot of the system before editing, taken by SetSystem. Its name is passed to
        /// validation on save, and it stays null in Add mode.
        /// </summary>
        private HostSystem _originalHostSystem;

        #endregion

        #region Properties

        public bool IsLaunchedFromAdminMenu { get; set; }

        #endregion

        public SystemDetailsViewModel(ViewModelParameter parms,
            IWorkflowDownloader workflowDownloader,
            Mobile.Workflow.IWorkflowReader workflowReader,
            Mobile.Workflow.IWorkflowConfigReader workflowConfigReader,
            IHostSystemHandler hostSystemHandler,
            ISmartflowApp app) : base(parms, workflowDownloader, workflowReader, workflowConfigReader, hostSystemHandler)
        {
            _logger = parms.Logger;
            _couchbaseDataService = DataServiceProxy.CouchbaseDataService;
            _app = app;

            Title = Strings.SystemSetup;

            SaveCommand = new Command(async () => await OnSaveCommand());
            TestCommand = new Command(async () => await OnTestCommand());

            // Must run before SetSelectedServiceConnection, which indexes into the collection
            // built here.
            LoadServiceConnections();

            SetSelectedServiceConnection();
        }

        private async Task OnSaveCommand()
        {
            IsBusy = true;
            await ExecuteSaveAsync();
            // Clears the app's vehicle and persists app state after every save attempt.
            // ExecuteSaveAsync returns normally when validation fails, so these steps run in that
            // case too.
            _app.Vehicle = null;
            _app.SaveState();
            IsBusy = false;
        }

        private async Task OnTestCommand()
        {
            IsBusy = true;
            await ExecuteTestAsync(false);
            IsBusy = false;
        }

        /// <summary>
        /// The service connection choice is shown only when the page was opened from the admin
        /// menu.
        /// </summary>
        public bool ShowServiceConnections => IsLaunchedFromAdminMenu;

        #region ICommand

        /// <summary>
        /// Save Command
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// Test Command
        /// </summary>
        public ICommand TestCommand { get; }

        #endregion

        #region Binding

        public ObservableCollection<ServiceConnection> ServiceConnections { get; set; }

        public enum PageMode
        {
            Add,
            Edit
        }

        #endregion

        #region Private Methods

        private void LoadServiceConnections()
        {
            IList<ServiceConnection> serviceConnections = ServiceConnection.ServiceConnections;
            // Copies the static list into a bindable collection, so its positions match
            // ServiceConnection.ServiceConnections, which SetSelectedServiceConnection counts
            // against.
            ServiceConnections = new ObservableCollection<ServiceConnection>(serviceConnections);
        }

        #endregion

        /// <summary>
        /// Defaults to Add, the enum's first value, until SetSystem switches it to Edit.
        /// </summary>
        public PageMode Mode { get; set; }

        #region Public Methods

        /// <summary>
        /// Test the System Connection Asynchronously.
        /// </summary>
        protected async Task<bool> ExecuteTestAsync(bool successIsSilent)
        {
            // Copies the entered values onto HostSystem first, so the test uses what is on screen
            // rather than the stored values.
            SetupSystemForTest();

            return await TestSystemConnection(successIsSilent);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates and saves the system, then activates it or returns to the previous page.
        /// </summary>
        private async Task ExecuteSaveAsync()
        {
            _logger.LogMessage(LogLevel.Info, "Validating and saving system");

            // The fields are trimmed and the URL prepared before they are copied, so the system
            // is tested and saved with them.
            PrepareFields();
            SetupSystemForTest();

            // In Add mode the first argument is true. In Edit mode the pre-edit name captured by
            // SetSystem is passed alongside. Returning false ends the save before anything is
            // stored.
            if (!await CheckIsValid(Mode == PageMode.Add, _originalHostSystem?.Name))
            {
                return;
            }

            // The system is stored before its service connection, which takes its id and key from
            // HostSystem.Id.
            _couchbaseDataService.Save(HostSystem);

            SaveServiceConnection(SelectedServiceConnection);

            Logger.LogEvent("SystemSaved",
                new Dictionary<string, object>
                {
                    {"Name", HostSystem.Name},
                    {"URL", SelectedServiceConnection.BaseAPIURI},
                    {"WorkFlowID", HostSystem.WorkflowId},
                    {"Environment", SelectedServiceConnection.Environment.ToString()}
                });

            if (FirstTimeSetup)
            {
                var hostSystemActivator = new HostSystemActivator(_couchbaseDataService);
                hostSystemActivator.SetActiveSystem(HostSystem);
                OnSaveComplete?.Invoke();
            }
            else
            {
                // A service connection reset is requested only when editing the system that is
                // already active. Adding a system, or editing an inactive one, passes false.
                var requiresServiceConnectionReset = (Mode == PageMode.Edit) && HostSystem.IsActive;
                await CheckSetActiveSystem(requiresServiceConnectionReset);
                await NavigationService.Pop();
                OnSaveComplete?.Invoke();
            }
        }

        /// <summary>
        /// Copy the VM Properties onto the HostSystem object
        /// </summary>
        private void SetupSystemForTest()
        {
            HostSystem.Name = Name;
            HostSystem.TmcBaseUrl = Url;
            HostSystem.WorkflowId = WorkflowId;
            // Clears the workflow version each time the entered values are applied, for both
            // testing and saving.
            HostSystem.WorkflowVersion = null;
        }

        private void SaveServiceConnection(ServiceConnection serviceConnection)
        {
            // Ties the connection to the system by the same id and by the key KeyForId derives
            // from it. GetCurrentServiceConnection reads the connection back under that key.
            serviceConnection.Id = HostSystem.Id;
            serviceConnection.Key = ServiceConnection.KeyForId(HostSystem.Id);

            _couchbaseDataService.Save(serviceConnection);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Load an existing system for editing
        /// </summary>
        public void SetSystem(HostSystem system)
        {
            Mode = PageMode.Edit;
            // A separate object, because HostSystem becomes the caller's instance below, and
            // SetupSystemForTest later overwrites that instance's name, URL and workflow id.
            _originalHostSystem = new HostSystem {Name = system.Name, TmcBaseUrl = system.TmcBaseUrl, WorkflowId = system.WorkflowId};
            HostSystem = system;
            Name = system.Name;
            Url = system.TmcBaseUrl;
            WorkflowId = system.WorkflowId;

            SetSelectedServiceConnection();
        }

        #endregion

        private void SetSelectedServiceConnection()
        {
            ServiceConnection currentServiceConnection = GetCurrentServiceConnection();
            // Counts the connections that come before the first one whose Environment matches the
            // stored connection. Example: environments [A, B, C] with stored B give index 1, which
            // selects the second item.
            SelectedServiceConnectionIndex = ServiceConnection.ServiceConnections
                .TakeWhile(x => x.Environment != currentServiceConnection.Environment).Count();
            SelectedServiceConnection = ServiceConnections[SelectedServiceConnectionIndex];
        }

        private ServiceConnection GetCurrentServiceConnection()
        {
            // Falls back to the default connection when nothing is stored under this system's key,
            // for example for a system that has not been saved yet.
            return _couchbaseDataService.Get<ServiceConnection>(ServiceConnection.KeyForId(HostSystem.Id)) ??
                   ServiceConnection.DefaultServiceConnection;
        }
    }
}
