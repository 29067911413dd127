using System;
using System.Reflection;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// Brings the active system's workflow up to date and starts its logon flow, the one named by
    /// the per-system Workflow.Logon.Type setting.
    /// </summary>
    public class WorkflowStartup : IWorkflowStartup
    {
        private readonly ISmartflowApp _app;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IWorkflowReader _workflowReader;
        private readonly IWorkflowHelper _workflowHelper;
        private readonly ILogger _logger;

        public WorkflowStartup(ISmartflowApp app, IHostSystemProvider hostSystemProvider, IPreferencesWrapper preferencesWrapper,
            IWorkflowReader workflowReader, IWorkflowHelper workflowHelper, ILogger logger)
        {
            _app = app;
            _hostSystemProvider = hostSystemProvider;
            _preferencesWrapper = preferencesWrapper;
            _workflowReader = workflowReader;
            _workflowHelper = workflowHelper;
            _logger = logger;
        }

        public void Start()
        {
            // Not awaited; failures are logged in StartAsync.
            _ = StartAsync();
        }

        private async Task StartAsync()
        {
            var activeSystemId = _hostSystemProvider.ActiveSystemId;

            // A failed download, e.g. with no network, leaves the workflow and config already
            // stored on the device in use.
            try
            {
                await _workflowHelper.DownloadWorkflowForActiveSystem();
                await _workflowHelper.LoadWorkflowConfigForActiveSystem();
                // The sign-in settings follow the config just loaded.
                IoC.ServiceLocator.Resolve<ISsoClient>().OnWorkflowDownloaded();
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Warning, e);
            }

            try
            {
                var logonType = _preferencesWrapper.Get("Workflow.Logon.Type", string.Empty, activeSystemId);
                var flowName = LogonType.GetLogonFlow(logonType);
                if (flowName == null)
                {
                    throw new InvalidOperationException("Unknown logon type " + logonType);
                }

                _logger.LogMessage(LogLevel.Info, $"{nameof(WorkflowStartup)} LogonType={logonType}, Flow={flowName}");

                var workflow = _workflowReader.ReadWorkflow(flowName, activeSystemId, Assembly.GetAssembly(GetType()), WorkflowHelper.DefaultWorkflowDeserializerSettings);
                _app.WorkflowStack.Clear();
                _app.SetWorkflow(workflow, true);
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }
    }
}
