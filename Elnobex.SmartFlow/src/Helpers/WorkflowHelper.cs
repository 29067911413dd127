/*
 * Thin facade that passes the active-system workflow download and config load on to the injected
 * downloader and config loader. It also builds default deserializer settings from the app's string
 * resources, its assembly, the preferences and the UI culture.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.SSO;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Sso;
using System.Globalization;

namespace Elnobex.SmartFlow.Helpers
{
    public class WorkflowHelper : IWorkflowHelper
    {
        private readonly IWorkflowDownloader _workflowDownloader;
        private readonly IWorkflowConfigLoader _workflowConfigLoader;

        /// <summary>
        /// Creates new settings on every read, resolving preferences from the service locator and
        /// taking CurrentUICulture at that moment, so a culture change shows on the next read.
        /// </summary>
        public static WorkflowDeserializerSettings DefaultWorkflowDeserializerSettings
        {
            get
            {
                return WorkflowDeserializerSettings.Create(
                    Strings.ResourceManager.BaseName,
                    Assembly.GetAssembly(typeof(App)),
                    IoC.ServiceLocator.Resolve<IPreferencesWrapper>(),
                    CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Stores dependencies without null checks, so a null one fails only when the matching
        /// method is called.
        /// </summary>
        public WorkflowHelper(IWorkflowDownloader workflowDownloader, IWorkflowConfigLoader workflowConfigLoader)
        {
            _workflowDownloader = workflowDownloader;
            _workflowConfigLoader = workflowConfigLoader;
        }

        public async Task DownloadWorkflowForActiveSystem()
        {
            await _workflowDownloader.DownloadWorkflow();
        }

        public async Task LoadWorkflowConfigForActiveSystem()
        {
            await _workflowConfigLoader.LoadConfig();
        }
    }
}
