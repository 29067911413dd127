/*
 * Base for pages that add or edit a host system. It holds the name, URL, workflow id and service
 * connection fields and validates them before a save. Callers prepare the fields and copy them
 * into HostSystem, then CheckIsValid runs a chain of checks: required fields and URL pattern, a
 * case-insensitive name clash against stored systems, a live connection test, a workflow download
 * and read, and two logon preferences from the workflow config. Each failing check shows its own
 * alert, except a missing service connection, and stops the chain. The active-system helpers can
 * then mark the system active, either quietly or after asking the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SystemBaseViewModel : ViewModelBase
    {
        private readonly ILogger _logger;
        private readonly Regex _urlRegex;
        private readonly IWorkflowDownloader _workflowDownloader;
        private readonly IWorkflowReader _workflowReader;
        private readonly IWorkflowConfigReader _workflowConfigReader;
        private readonly IHostSystemHandler _hostSystemHandler;
        private readonly ICouchbaseDataService _couchbaseDataService;

        public SystemBaseViewModel(ViewModelParameter parms,
            IWorkflowDownloader workflowDownloader,
            IWorkflowReader workflowReader,
            IWorkflowConfigReader workflowConfigReader,
            IHostSystemHandler hostSystemHandler)
            : base(parms)
        {
            _workflowDownloader = workflowDownloader;
            _workflowReader = workflowReader;
            _workflowConfigReader = workflowConfigReader;
            _hostSystemHandler = hostSystemHandler;
            _logger = parms.Logger;
            // The URL pattern is compiled once per instance and reused by every validation.
            _urlRegex = new Regex(UrlRegex);

            _couchbaseDataService = DataServiceProxy.CouchbaseDataService;

            HostSystem = new HostSystem();

            // When no host system is stored yet, this counts as first setup and entered URLs are
            // normalised by PrepareURI. Otherwise both flags stay false unless a caller sets them.
            if (!_couchbaseDataService.GetAll<HostSystem>().Any())
            {
                PrepareUris = true;
                FirstTimeSetup = true;
            }
        }

        public Action OnSaveComplete { get; set; }

        public HostSystem HostSystem { get; protected set; }

        public bool PrepareUris { get; set; }

        public bool FirstTimeSetup { get; set; }

        /// <summary>
        /// Accepts only http or https URLs whose host starts with an alphanumeric character. A bare
        /// host name fails, so PrepareURI must add the scheme before validation.
        /// </summary>
        private const string UrlRegex = @"^(http)(s?)\:\/\/[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])?(:(0-9)*)*(\/?)([a-zA-Z0-9\-\.\?\,\'\/\\\+&amp;%\$#_]*)?$";

        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private string _url = string.Empty;
        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        private string _workflowId = string.Empty;
        public string WorkflowId
        {
            get { return _workflowId; }
            set { SetProperty(ref _workflowId, value); }
        }

        private ServiceConnection _selectedServiceConnection;
        public ServiceConnection SelectedServiceConnection
        {
            get { return _selectedServiceConnection; }
            set { SetProperty(ref _selectedServiceConnection, value); }
        }

        private int _selectedServiceConnectionIndex;
        public int SelectedServiceConnectionIndex
        {
            get { return _selectedServiceConnectionIndex; }
            set { SetProperty(ref _selectedServiceConnectionIndex, value); }
        }

        /// <summary>
        /// Filled from the workflow config's "Preferences" section by CheckPrimaryWorkflowExists.
        /// GetPreference reads it, so the logon checks must run after that method.
        /// </summary>
        private Dictionary<string, string> Preferences { get; set; }

        /// <summary>
        /// Checks run in order and stop at the first failure, which has already shown its own
        /// alert; later checks rely on HostSystem and Preferences set up by earlier ones. Callers
        /// run PrepareFields and copy the fields to HostSystem first, so that what is tested is
        /// what is saved.
        /// </summary>
        protected async Task<bool> CheckIsValid(bool newSystem, string originalHostSystemName)
        {
            if (!await CheckAreFieldsValid())
            {
                return false;
            }

            // Names are compared ignoring case, and an empty original name counts as unchanged.
            // For example, renaming "Depot" to "DEPOT" skips the duplicate check, while renaming
            // it to "Depot 2" runs the check.
            var nameHasChanged = !string.IsNullOrWhiteSpace(originalHostSystemName) &&
                                 !originalHostSystemName.ToLowerInvariant().Equals(Name.ToLowerInvariant());

            if ((newSystem || nameHasChanged) && !await CheckIsDuplicate())
            {
                return false;
            }

            // The connection test runs silently here, so only a failure produces an alert.
            if (!await TestSystemConnection(true))
            {
                return false;
            }

            if (!await CheckPrimaryWorkflowExists(newSystem))
            {
                return false;
            }

            if (!await AreEssentialConfigItemsSet())
            {
                return false;
            }

            return true;
        }

        private async Task<bool> CheckAreFieldsValid()
        {
            if ((string.IsNullOrWhiteSpace(Name)) ||
                (string.IsNullOrWhiteSpace(Url)))
            {
                await AlertService.DisplayOKAlert(Title, Strings.SystemNameAndURLRequired);
                return false;
            }

            if (!_urlRegex.IsMatch(Url))
            {
                await AlertService.DisplayOKAlert(Title, Strings.InvalidUrl);
                return false;
            }

            // A missing service connection fails validation without showing any alert.
            return SelectedServiceConnection != null;
        }

        private async Task<bool> CheckIsDuplicate()
        {
            // Check for duplicate
            var found = _couchbaseDataService.GetAll<HostSystem>()
                .Where(x => x.Name.Equals(Name, StringComparison.OrdinalIgnoreCase)).ToList();

            // Any stored system whose name matches ignoring case counts as a duplicate. An edited
            // system can keep its own name only because CheckIsValid calls this check just for new
            // or renamed systems.
            if (found.Count > 0)
            {
                await AlertService.DisplayOKAlert(Title, Strings.SystemNameAlreadyInUse);
                return false;
            }
            return true;
        }

        private async Task<bool> CheckPrimaryWorkflowExists(bool newSystem)
        {
            string errorMessage;
            try
            {
                // Always download workflow in case it is updated but pass along a value as to whether the update is offline 
                // (workflow already exists) or not i.e. this is the first time.
                await _workflowDownloader.DownloadWorkflow(HostSystem, !newSystem);
            }
            catch (Exception ex)
            {
                // Download failures are only logged. The check carries on and reads whatever
                // workflow config is already stored for the system.
                _logger.LogException(LogLevel.Error, ex);
            }

            try
            {
                // Now unpick the properties we need
                var workflowId = string.IsNullOrWhiteSpace(WorkflowId) ? "melmemex" : WorkflowId;
                // Could also validate services here, but we can just read by name when we need it.
                var config = _workflowConfigReader.ReadWorkflowConfig(HostSystem.Id, workflowId);
                // Any failure while reading the config or this section lands in the catch below
                // and reports WorkflowNotSupported.
                Preferences = config["Preferences"];

                // Check the workflow name
                var workflowName = GetPreference("Workflow.PrimaryFlow.Name");

                var workflowOk = false;

                // The name comparison ignores case. "AggregatesFlow" needs both bulk sub-flows to
                // be readable, and any other name needs just that one workflow. A missing
                // preference gives an empty name, which is looked up as it is.
                if (workflowName.ToLowerInvariant() == "aggregatesflow") // Special case: check sub-flows
                {
                    workflowOk = CanReadWorkflow("BulkLoadingFlow", HostSystem.Id)
                                 && CanReadWorkflow("BulkDeliveryFlow", HostSystem.Id);
                }
                else
                {
                    workflowOk = CanReadWorkflow(workflowName, HostSystem.Id);
                }

                if (workflowOk)
                {
                    return true;
                }
                // Reached when the workflow could not be read. The alert names the preference key
                // and its value.
                errorMessage = string.Format(Strings.InvalidConfigValue, "Workflow.PrimaryFlow.Name", workflowName);
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Fatal, e);
                errorMessage = Strings.WorkflowNotSupported;
            }

            // Show error message and return false
            await AlertService.DisplayOKAlert(Title, errorMessage);
            return false;
        }

        private bool CanReadWorkflow(string workflowName, string systemId)
        {
            // A workflow counts as readable when the reader returns a non-null result for this
            // system. The read uses the assembly of this view model's runtime type and the default
            // deserializer settings.
            return _workflowReader.ReadWorkflow(workflowName, systemId, Assembly.GetAssembly(GetType()), WorkflowHelper.DefaultWorkflowDeserializerSettings) != null;
        }

        private async Task<bool> AreEssentialConfigItemsSet()
        {
            string val;

            // Check logon type
            val = GetPreference("Workflow.Logon.Type");
            // Logon type is checked before the navigator. The first invalid value is shown with
            // its key, and the check stops there.
            if (!LogonType.IsValid(val))
            {
                await AlertService.DisplayOKAlert(Title, string.Format(Strings.InvalidConfigValue, "Workflow.Logon.Type", val));
                return false;
            }

            // Check logon navigator
            val = GetPreference("Workflow.Logon.Navigator");
            if (!LogOnNavigator.IsValid(val))
            {
                await AlertService.DisplayOKAlert(Title, string.Format(Strings.InvalidConfigValue, "Workflow.Logon.Navigator", val));
                return false;
            }

            return true;
        }

        private string GetPreference(string key)
        {
            // Returns an empty string for a missing key, so the invalid-value alerts show an empty
            // value instead of failing.
            return !Preferences.ContainsKey(key) ? string.Empty : Preferences[key];
        }

        protected void PrepareFields()
        {
            // Fields are trimmed in place through their setters. The URL is then normalised only
            // when PrepareUris is set.
            Name = Name.Trim();
            Url = Url.Trim();
            WorkflowId = WorkflowId.Trim();
            if (PrepareUris)
            {
                Url = PrepareURI(Url);
            }
        }

        protected string PrepareURI(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                return string.Empty;
            }

            var updatedUri = uri;
            if (!updatedUri.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
            {
                updatedUri = "http://" + updatedUri;
            }

            if (!updatedUri.EndsWith("/"))
            {
                updatedUri += "/";
            }
            
            return updatedUri;
        }

        protected async Task<bool> TestSystemConnection(bool successIsSilent)
        {
            // A failed test always shows an alert. A success shows one only when successIsSilent
            // is false.
            var success = await _hostSystemHandler.TestSystem(HostSystem);
            if (!success)
            {
                await AlertService.DisplayOKAlert(Title, Strings.TestFailed);
            }
            else if (!successIsSilent)
            {
                await AlertService.DisplayOKAlert(Title, Strings.TestSucceeded);
            }
            return success;
        }

        protected async Task CheckSetActiveSystem(bool quietlyForceActiveSystem = false)
        {
            // Forcing skips both the IsActive check and the prompt. Otherwise an already active
            // system is left alone, and the user is asked before any other system is activated.
            if (quietlyForceActiveSystem)
            {
                SetActiveSystem();
                return;
            }
            
            if (HostSystem.IsActive)
            {
                return;
            }
            
            if (await AlertService.DisplayYesNoAlert(Title, Strings.SetAsActiveSystem))
            {                
                SetActiveSystem();
            }
        }

        private void SetActiveSystem()
        {
            // A new HostSystemActivator over the shared Couchbase data service is created for each
            // activation.
            var activator = new HostSystemActivator(_couchbaseDataService);
            activator.SetActiveSystem(HostSystem);
        }
    }
}
