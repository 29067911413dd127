/*
 * Base class for the app's workflows. It takes the shared services from the service locator once,
 * when the workflow is constructed, and exposes them to subclasses. Exceptions thrown during
 * execution are logged and not rethrown. Each call to GetMenu or GetToolBarItems builds a new menu
 * or toolbar from those services.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Data.Realm;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using Elnobex.Mobile.Workflow.StepResults;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Workflows
{
    public class WorkflowBase : Workflow
    {
        protected readonly IPageFactory PageFactory;
        protected readonly INavigationService NavigationService;
        protected readonly IDataService DataService;
        protected readonly IRmqService RmqService;
        protected readonly ISmartflowApp App;
        protected readonly IAlertService AlertService;
        protected readonly ISsoClient SsoClient;
        protected readonly IWorkflowStartup WorkflowStartup;

        /// <summary>
        /// All eight services are resolved here, so each one must be registered with the locator
        /// before any workflow is created.
        /// </summary>
        public WorkflowBase()
        {
            PageFactory = IoC.ServiceLocator.Resolve<IPageFactory>();
            NavigationService = IoC.ServiceLocator.Resolve<INavigationService>();
            DataService = IoC.ServiceLocator.Resolve<IDataService>();
            RmqService = IoC.ServiceLocator.Resolve<IRmqService>();
            App = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            AlertService = IoC.ServiceLocator.Resolve<IAlertService>();
            SsoClient = IoC.ServiceLocator.Resolve<ISsoClient>();
            WorkflowStartup = IoC.ServiceLocator.Resolve<IWorkflowStartup>();
        }

        /// <summary>
        /// Any exception from the base execution is logged at error level and swallowed, so the
        /// caller carries on as though the event had been handled.
        /// </summary>
        public override void ExecuteOverride(string eventName)
        {
            try
            {
                base.ExecuteOverride(eventName);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.ERROR, ex);
            }
        }

        public virtual PageMenu GetMenu()
        {
            // The admin menu helper is resolved on every call rather than held in a field, and a
            // new MenuBuilder is created each time.
            var adminMenuHelper = IoC.ServiceLocator.Resolve<IAdminMenuHelper>();
            var builder = new MenuBuilder(App, NavigationService, AlertService, PageFactory, adminMenuHelper, WorkflowStartup, Logger);
            return builder.BuildMenu();
        }

        public virtual IList<ToolbarItem> GetToolBarItems()
        {
            var builder = new ToolbarBuilder(App);
            // Passes this workflow in, so the builder works out the toolbar items for this
            // particular flow.
            return builder.GetToolbarItems(this);
        }
    }
}
