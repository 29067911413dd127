/*
 * Acts as the Xamarin.Forms application object: it registers the app's services in the IoC
 * container, binds the HTTP and RMQ clients, moves legacy Realm database files and upgrades stored
 * preferences during construction. After that it drives workflow navigation. The current
 * workflow's StatusChanged event runs Flow_StatusChanged, which shows the step's page or popup,
 * saves state, or pops a suspended workflow from WorkflowStack. When no workflow is left, it hands
 * control to LogOnNavigator to end the journey or logon. The lifecycle handlers save or restore
 * state, run the background coordinator, toggle vehicle quick launch and start or stop the
 * inactivity service, whose expiry triggers an automatic logout.
 */
namespace Elnobex.SmartFlow
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using System.Threading.Tasks;
    using Admin;
    using Application;
    using BackgroundTasks;
    using BusinessLogic;
    using Communications.Http;
    using Communications.MicroService;
    using Communications.Sso;
    using Communications.TmcService;
    using Data.Mappers;
    using Data.State;
    using Helpers;
    using Elnobex.Mobile.BackgroundTasks;
    using Elnobex.Mobile.Barcode;
    using Elnobex.Mobile.Barcode.Input;
    using Elnobex.Mobile.Communication.Helpers;
    using Elnobex.Mobile.Communication.Interfaces;
    using Elnobex.Mobile.Core;
    using Elnobex.Mobile.Core.Alerts;
    using Elnobex.Mobile.Core.Data.Couchbase;
    using Elnobex.Mobile.Core.Helpers;
    using Elnobex.Mobile.Core.Navigation;
    using Elnobex.Mobile.Core.Notifications;
    using Elnobex.Mobile.Core.Templates;
    using Elnobex.Mobile.Device.IO;
    using Elnobex.Mobile.IocContainer.IoC;
    using Elnobex.Mobile.Logging;
    using Elnobex.Mobile.RMQService;
    using Elnobex.Mobile.RMQService.HttpClient;
    using Elnobex.Mobile.SSO;
    using Elnobex.Mobile.Tracking;
    using Elnobex.Mobile.Workflow;
    using Newtonsoft.Json.Serialization;
    using Notifications;
    using Rg.Plugins.Popup.Pages;
    using Plugin.Permissions;
    using Plugin.Permissions.Abstractions;
    using RequestMeta.Core.Client;
    using Replication;
    using Senders;
    using Services;
    using State;
    using VehiclePlatform;
    using Workflows;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using AppData = Data.State.AppState;

    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : AppBase, ISmartflowApp
    {
        /// <summary>
        /// Persists and restores app state; step changes, workflow endings and OnSleep save through
        /// it, and OnStart restores through it.
        /// </summary>
        private readonly IStateManager _stateManager;
        /// <summary>
        /// Raises MaxInactivityPeriodExpired, which is subscribed in the constructor; the lifecycle
        /// handlers start or stop it only while the user is logged in and the service is enabled.
        /// </summary>
        private readonly ISmartFlowInactivityService _smartFlowInactivityService;
        /// <summary>
        /// Fallback source of page definitions, looked up by a key built from system id, workflow
        /// name and step id when a step carries no definition of its own.
        /// </summary>
        private readonly IWorkflowCache _workflowCache;
        private readonly IHostSystemProvider _hostSystemProvider;
        /// <summary>
        /// Quick launch is toggled through this controller only when its platform type is not None.
        /// </summary>
        private readonly IVehiclePlatformController _vehiclePlatformController;

        /// <summary>
        /// Legacy Realm file name; GetRealmDatabaseName moves files and folders starting with it to
        /// the SmartFlow name below.
        /// </summary>
        private const string DefaultRealmDatabaseName = "default.realm";
        private const string SmartFlowRealmDatabaseName = "SmartFlow.realm";
        private const string SmartFlowCouchbaseDatabaseName = "Smartflow.couchbase";
        /// <summary>
        /// Preferences key that holds the last completed upgrade step; a missing key reads as 0.
        /// </summary>
        private const string UpgradeVersionKey = "Upgrade.Version";
        /// <summary>
        /// Highest upgrade step, written back after Upgrade runs; each step below runs only when
        /// the stored version is lower than its own number.
        /// </summary>
        private const int UpgradeVersion = 2;
        private const int UpgradeSupportedWorkflows = 1;
        /// <summary>
        /// Example: a stored version of 1 skips the workflow-preferences step (1 is not below 1),
        /// runs this step (1 is below 2), then stores 2.
        /// </summary>
        private const int UpgradeFirstLastSiteVisits = 2;

        public bool IsLoggedIn { get; set; }
        /// <summary>
        /// Workflows suspended by PushWorkflow, newest on top; PopWorkflow resumes the top one, and
        /// inactivity logout can also take from it.
        /// </summary>
        public Stack<Workflow> WorkflowStack { get; }
        /// <summary>
        /// The only workflow whose StatusChanged is wired to Flow_StatusChanged; set to null when a
        /// journey or logon ends.
        /// </summary>
        public Workflow CurrentWorkflow { get; private set; }

        public TmcUserSession TmcUserSession { get; set; }
        public MicroServiceUserSession MicroServiceUserSession { get; set; }

        public Vehicle Vehicle { get; set; }
        public bool UserIsSubcontractor { get; set; }
        public int HaulierId { get; set; }

        public string AppVersion { get; }
        public string AppBuildNumber { get; }

        /// <summary>
        /// Last step Flow_StatusChanged saw; SetActiveStep compares against it to avoid showing the
        /// same page twice, and finish or cancel resets it to null.
        /// </summary>
        private Step PreviousWorkflowStep { get; set; }
        private LogOnNavigator LogonNavigator { get; }

        /// <summary>
        /// Static, so the bootstrappers run once per process even if another App instance is
        /// constructed.
        /// </summary>
        private static bool _bootstrapperProcessed;
        public bool HasAskedForBackgroundLocationPermission { get; set; }

        private readonly IVehiclePlatformConnectionHelper _vehiclePlatformConnectionHelper;

        /// <summary>
        /// GetRealmDatabaseName is evaluated as an argument before the base constructor runs, so
        /// any legacy file move happens before the base class receives the database name.
        /// </summary>
        public App() : base(
            34,
            migrationConfiguration: null,
            onMigration: DataMigration.Execute,
            realmDatabaseName: GetRealmDatabaseName(),
            couchbaseDatabaseName: SmartFlowCouchbaseDatabaseName)
        {
            InitializeComponent();

            // Resolved before UpdateConnectionBindings because that method reads the active system
            // through this field.
            _hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();
            // Replaces any earlier ISmartflowApp binding with this instance, so later resolutions
            // such as the one in UpdateRmqServiceBindings get the live app object.
            Container.RemoveBinding<ISmartflowApp>();
            Container.BindToConstant<ISmartflowApp>(this);

            NavigationService = IoC.ServiceLocator.Resolve<INavigationService>();
            // Replaces the HTTP client bindings with ones built on the platform network handler
            // before any service that depends on them is resolved below.
            this.UpdateConnectionBindings();

            this.ProcessBootstrappers();

            this.PreloadSvgImages();

            // Session state starts empty; the logon flows and restored state fill these in later.
            IsLoggedIn = false;

            TmcUserSession = new TmcUserSession();
            MicroServiceUserSession = new MicroServiceUserSession();
            WorkflowStack = new Stack<Workflow>();
            Vehicle = new Vehicle();

            // Notifications arriving on the device are routed through NotificationHandler from
            // this point on.
            IoC.ServiceLocator.Resolve<INotificationService>().Init(new NotificationHandler());

            ConnectionHelper.Init();

            this.InitialiseBarcodeScanner();

            IoC.ServiceLocator.Resolve<IPermissionsLogger>().LogPermissions();

            _stateManager = IoC.ServiceLocator.Resolve<IStateManager>();

            _smartFlowInactivityService = IoC.ServiceLocator.Resolve<ISmartFlowInactivityService>();
            // Expiry triggers an automatic logout; see
            // SmartFlowInactivityService_MaxInactivityPeriodExpired.
            _smartFlowInactivityService.MaxInactivityPeriodExpired += this.SmartFlowInactivityService_MaxInactivityPeriodExpired;

            _workflowCache = IoC.ServiceLocator.Resolve<IWorkflowCache>();
            _vehiclePlatformController = IoC.ServiceLocator.Resolve<IVehiclePlatformController>();

            AppVersion = AppInfo.VersionString;
            AppBuildNumber = AppInfo.BuildString;

            PreviousWorkflowStep = null;

            var hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();
            var preferencesWrapper = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();
            var workflowReader = IoC.ServiceLocator.Resolve<IWorkflowReader>();
            // LogonNavigator receives this app instance and is used whenever the last workflow
            // finishes or a journey is ended, cancelled or timed out.
            LogonNavigator = new LogOnNavigator(NavigationService, this, hostSystemProvider, preferencesWrapper, workflowReader);

            //Ensure Selected Language is supported. If not reset to default
            var localisationHelper = IoC.ServiceLocator.Resolve<ILocalisation>();
            if (!localisationHelper.IsLocaleSupported(localisationHelper.CurrentLocale))
            {
                localisationHelper.SetLocale(localisationHelper.DefaultLocale);
            }

            // Must run after TmcUserSession is created above, because the site-visit upgrade step
            // assigns JourneyFlowData on it.
            this.Upgrade();

            IoC.ServiceLocator.Resolve<IPlatformNotificationService>().Initialize();

            _vehiclePlatformConnectionHelper = IoC.ServiceLocator.Resolve<IVehiclePlatformConnectionHelper>();
        }

        /// <summary>
        /// Clears the current workflow and ends the journey on the UI thread, so callers on
        /// background threads can use it; the navigator runs after the workflow is cleared.
        /// </summary>
        public void EndJourneyAndReturnToStartOnMainThread()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CurrentWorkflow = null;
                this.LogonNavigator.CompleteOrCancelJourney();
            });
        }

        /// <summary>
        /// Registers this app's bindings and the common pages' bindings once, guarded by the static
        /// flag.
        /// </summary>
        private void ProcessBootstrappers()
        {
            if (_bootstrapperProcessed == false)
            {
                this.ProcessBootstrapper(new Bootstrapper());
                this.ProcessBootstrapper(new Elnobex.Mobile.CommonPages.Bootstrapper());
                SetBootstrapperProcessed();
            }
        }

        private static void SetBootstrapperProcessed()
        {
            _bootstrapperProcessed = true;
        }

        /// <summary>
        /// Picks the Realm file path. On Android and iOS, a legacy default.realm is looked for in
        /// the app directory (Android) or the external directory (iOS). If it is found, its files
        /// are moved into the app directory under the SmartFlow name. If the legacy file is still
        /// there afterwards, the old path is returned so existing data stays in use. Otherwise the
        /// new name in the app directory is returned. On other platforms, only the bare file name
        /// is returned.
        /// </summary>
        private static string GetRealmDatabaseName()
        {
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                var fileHandler = DependencyService.Resolve<IFileHandler>();
                var applicationDirectoryPath = fileHandler.GetApplicationDirectoryPath();
                var externalDirectoryPath = fileHandler.GetExternalDirectoryPath();

                string filepath;
                string sourcePath;
                string destPath;
                if (Device.RuntimePlatform == Device.Android)
                {
                    filepath = Path.Combine(applicationDirectoryPath, DefaultRealmDatabaseName);
                    sourcePath = applicationDirectoryPath;
                    destPath = applicationDirectoryPath;
                }
                else
                {
                    filepath = Path.Combine(externalDirectoryPath, DefaultRealmDatabaseName);
                    sourcePath = externalDirectoryPath;
                    destPath = applicationDirectoryPath;
                }

                // Example: on iOS with external/default.realm present, a successful move yields
                // app/SmartFlow.realm, while a failed move returns external/default.realm.
                if (fileHandler.CheckIfFileExists(filepath))
                {
                    MoveRealmDatabase(sourcePath, destPath);

                    // If the old database could not be moved, keep using it where it is.
                    if (fileHandler.CheckIfFileExists(filepath))
                    {
                        return filepath;
                    }
                }

                return Path.Combine(applicationDirectoryPath, SmartFlowRealmDatabaseName);
            }

            return SmartFlowRealmDatabaseName;
        }

        /// <summary>
        /// Moves every top-level file and folder whose name starts with default.realm, so companion
        /// files such as lock or management entries travel with the database. Any exception ends
        /// the whole move silently, so entries after the failing one stay where they are.
        /// </summary>
        private static void MoveRealmDatabase(string sourcePath, string destPath)
        {
            try
            {
                var files = Directory.GetFiles(sourcePath, $"{DefaultRealmDatabaseName}*", SearchOption.TopDirectoryOnly);
                foreach (var file in files)
                {
                    // Strips the source directory and its separator (Length + 1), then renames the
                    // prefix; for example "/data/app/default.realm.lock" with source "/data/app"
                    // loses 10 characters and becomes "SmartFlow.realm.lock".
                    var newFileName = file.Remove(0, sourcePath.Length + 1).Replace(DefaultRealmDatabaseName, SmartFlowRealmDatabaseName);
                    File.Move(file, Path.Combine(destPath, newFileName));
                }

                var folders = Directory.GetDirectories(sourcePath, $"{DefaultRealmDatabaseName}*", SearchOption.TopDirectoryOnly);
                foreach (var folder in folders)
                {
                    var newFolderName = folder.Remove(0, sourcePath.Length + 1).Replace(DefaultRealmDatabaseName, SmartFlowRealmDatabaseName);
                    Directory.Move(folder, Path.Combine(destPath, newFolderName));
                }
            }
            catch (Exception)
            {
                // safely ignore exceptions e.g. directory/file is locked by another process
            }
        }

        /// <summary>
        /// Factory for the ISsoClient singleton registered in InitializeIocContainer; each
        /// dependency is resolved when the factory is invoked.
        /// </summary>
        private ISsoClient CreateSsoClient()
        {
            return new SsoClient(
                IoC.ServiceLocator.Resolve<ICouchbaseDataService>(),
                IoC.ServiceLocator.Resolve<IHostSystemProvider>(),
                IoC.ServiceLocator.Resolve<ISecureStorageWrapper>(),
                IoC.ServiceLocator.Resolve<ViewModelParameter>());
        }

        /// <summary>
        /// Builds one HttpClient on the platform's network handler with a 30-second timeout.
        /// TmcClientProvider and the Communications.Http wrapper share it. With an active system,
        /// the RMQ bindings are then chosen by its workflow id. Without one, the RMQ provider and
        /// wrapper are bound to the TMC provider.
        /// </summary>
        private void UpdateConnectionBindings()
        {
            var networkConnection = IoC.ServiceLocator.Resolve<INetworkConnection>();
            var httpMessageHandler = networkConnection.GetHttpMessageHandler();
            var httpClient = new HttpClient(httpMessageHandler)
            {
                Timeout = TimeSpan.FromSeconds(30)
            };

            var tmcClientProvider = new TmcClientProvider(new TmcClientWrapper(httpClient, IoC.ServiceLocator.Resolve<ILogger>(), IoC.ServiceLocator.Resolve<IAppInsightHelper>()));
            Container.RemoveBinding<IAppClientProvider<HttpRequestMessage, HttpResponseMessage>>();
            Container.RemoveBinding<Communications.Http.IHttpClientWrapper>();
            Container.BindToConstant<IAppClientProvider<HttpRequestMessage, HttpResponseMessage>>(tmcClientProvider);
            Container.BindToConstant<Communications.Http.IHttpClientWrapper>(new Communications.Http.HttpClientWrapper(httpClient));

            // On a first run no system is provisioned yet, so the else branch gives the RMQ
            // service the TMC client until UpdateRmqServiceBindings is called with a real workflow
            // id.
            var activeSystem = _hostSystemProvider.GetActiveSystem();
            if (activeSystem != null)
            {
                this.UpdateRmqServiceBindings(activeSystem.WorkflowId);
            }
            else
            {
                Container.BindToConstant<IHttpClientProvider>(tmcClientProvider);
                Container.BindToConstant<Elnobex.Mobile.RMQService.HttpClient.IHttpClientWrapper>(tmcClientProvider.GetHttpClient());
            }
        }

        /// <summary>
        /// Registers the base bindings, then the defaults of each library, then the app's own
        /// bindings. Order matters: RemoveBinding followed by a new binding overrides a library
        /// default, as done for INavigationService and IPermissionsLogger.
        /// </summary>
        protected override void InitializeIocContainer(IContainer container)
        {
            base.InitializeIocContainer(container);

            //Initialise from Mobile.Barcode project
            container.AddDefaultBarcodeBindings();

            //Intialise from Mobile.Workflow project
            container.AddDefaultWorkflowBindings();

            //Initialise from Mobile.SSO project
            container.AddDefaultSsoBindings();

            //Initialise from Mobile.RMQService project
            container.AddDefaultRmqServiceBindings();

            //Initialise from Mobile.BackgroundTasks project
            container.AddDefaultBackgroundTasksBindings();

            //Initialise from Mobile.Tracking project
            container.AddDefaultTrackingBindings();

            //Required for workflows - need a single concrete instance
            container.RemoveBinding<INavigationService>();
            // SetActiveStep pushes every step page and popup through this shared navigation
            // service.
            container.BindToSingleton<INavigationService, WorkflowNavigationService>();

            container.BindTo<IStateManager, StateManager>();
            container.BindTo<ISystems, Systems>();
            container.BindTo<IPermissionsWrapper, PermissionsWrapper>();
            container.BindTo<IRuntimePlatformWrapper, RuntimePlatformWrapper>();
            container.BindToSingleton(() => CrossPermissions.Current);

            container.BindTo<IConfigProvider, ConfigProvider>();
            container.BindToSingleton(() => DependencyService.Get<INetworkConnection>());
            container.BindTo<IHostSystemProvider, HostSystemProvider>();
            container.BindTo<Data.SmartFlow.IHostSystemHandler, Systems>();

            container.BindTo<IAppInsightHelper, AppInsightHelper>();

            // Uses CreateSsoClient as the factory, so the SSO client is built from the container's
            // current bindings on first resolution.
            container.BindToSingleton<ISsoClient>(this.CreateSsoClient);

            container.BindTo<IAdminUtils, AdminUtils>();
            container.BindTo<ISettingsFileReader, SettingsFileReader>();

            container.BindTo<IRequestSender, RequestSender>();

            // TMC Service
            container.BindTo<ITmcClient, TmcClient>();

            container.BindTo<IMicroServiceClient, MicroServiceClient>();
            container.BindToSingleton<IMicroServiceClientProvider, MicroServiceClientProvider>();

            container.BindTo<ILogoffNavigator, LogoffNavigator>();

            container.BindTo<IBatteryHelper, BatteryHelper>();
            container.BindTo<IIosBackgroundProcessor, IosBackgroundProcessor>();
            container.BindToSingleton<IJourneyTrackingController, JourneyTrackingController>();
            container.BindToSingleton<ITrackingController, AppTrackingController>();
            container.BindTo<ITaskHelper, TaskHelper>();

            container.BindToSingleton(() => DependencyService.Resolve<IPlatformNotificationService>());

            container.BindTo<IWorkflowDownloader, WorkflowDownloader>();
            container.BindTo<IWorkflowConfigLoader, WorkflowConfigLoader>();
            container.BindTo<IWorkflowThemeLoader, WorkflowThemeLoader>();
            container.BindTo<IWorkflowHelper, WorkflowHelper>();
            container.BindTo<IStatusCodeHelper, StatusCodeHelper>();

            container.BindTo<IDateTimeProvider, DateTimeProvider>();
            container.BindTo<IRequestMetaHelper, RequestMetaHelper>();
            container.BindTo<IMetaFactoryProvider, MetaFactoryProvider>();
            container.BindTo<IQueueMessageSender, QueueMessageSender>();
            container.BindTo<IConsignmentMapper, ConsignmentMapper>();
            container.BindTo<IOrderService, OrderService>();
            container.BindTo<IReasonCodeMapper, ReasonCodeMapper>();
            container.BindTo<IReasonCodeService, ReasonCodeService>();
            container.BindTo<IUserMapper, UserMapper>();
            container.BindTo<ISiteMapper, SiteMapper>();
            container.BindTo<IUserService, UserService>();

            container.BindTo<IMupDataDownloader, MupDataDownloader>();

            // Must be one instance, because the constructor subscribes to its expiry event and the
            // lifecycle handlers start and stop that same instance.
            container.BindToSingleton<ISmartFlowInactivityService, SmartFlowInactivityService>();

            container.BindTo<IOrderMapper, OrderMapper>();
            container.BindTo<IDetailStatusCalculator, DetailStatusCalculator>();
            container.BindTo<IStatusTransformationBuilder, StatusTransformationBuilder>();
            container.BindTo<IDetailSummaryViewModelBuilder, DetailSummaryViewModelBuilder>();
            container.BindTo<IGroupedDetailListViewModelBuilder, GroupedDetailListViewModelBuilder>();
            container.BindTo<IDetailSummaryDirector, DetailSummaryDirector>();
            container.BindTo<IAppInfoHelper, AppInfoHelper>();
            container.BindTo<IDeviceLogsService, DeviceLogsService>();

            container.BindTo<ITaskFlowBuilder, TaskFlowBuilder>();
            container.BindTo<IActivityStepBuilder, ActivityStepBuilder>();
            container.BindTo<ICombinedActivitiesStepBuilder, CombinedActivitiesStepBuilder>();
            container.BindTo<IActivityTemplateBuilder, ActivityTemplateBuilder>();
            container.BindTo<IActivityResultBuilder, ActivityResultBuilder>();
            container.BindToSingleton<ITaskActivityValidator, TaskActivityValidator>();
            container.RemoveBinding<IPermissionsLogger>();
            // Overrides the library's permissions logger that the constructor uses at startup.
            container.BindToSingleton<IPermissionsLogger, Helpers.PermissionsLogger>();
            container.BindTo<IMicroServiceClientWrapperHelper, MicroServiceClientWrapperHelper>();
            container.BindToSingleton<ILocalisation, Localisation>();

            container.BindTo<ISiteVisitColourHelper, SiteVisitColourHelper>();
            container.BindTo<IConsignmentHelper, ConsignmentHelper>();

            container.BindTo<IAdminMenuBuilder, AdminMenuBuilder>();
            container.BindTo<IAdminMenuHelper, AdminMenuHelper>();

            container.BindToSingleton<IGeolocationWrapper, GeolocationWrapper>();

            container.BindTo<IOrderNotificationProcessor, OrderLogic>();

            container.BindTo<IDocumentReplicationHandler, CncDocumentReplicationHandler>();

            container.BindTo<INotificationReceivedHandler, CncNotificationReceivedHandler>();
            container.BindToSingleton<ICncNotificationService, CncNotificationService>();
            container.BindTo<ICalendarEntrySender, CalendarEntrySender>();
            container.BindTo<ISignatureConverter, SignatureConverter>();
            container.BindTo<IWorkflowStartup, WorkflowStartup>();

            container.BindTo<ISourceTypeHelper, SourceTypeHelper>();

            // Resolved in the constructor and updated on every step change in Flow_StatusChanged.
            container.BindToSingleton<IVehiclePlatformConnectionHelper, VehiclePlatformConnectionHelper>();
            container.BindToSingleton(() => DependencyService.Get<IVehiclePlatformFactory>());
            container.BindToSingleton<IVehiclePlatformController, VehiclePlatformController>();
            container.BindToSingleton(() => DependencyService.Get<IAppUriProvider>());

            container.BindTo<ITmcLoginLogic, TmcLoginLogic>();
            container.BindTo<ITmcLogoffLogic, TmcLogoffLogic>();
            container.BindTo<ITmcDataMapper, TmcDataMapper>();
            container.BindTo<ITrailerManagementSender, TrailerManagementSender>();

            container.BindTo<ISystemEventSender, SystemEventSender>();

            container.BindToSingleton<VehicleNavigation.INavigationService, VehicleNavigation.NavigationService>();
            container.BindTo<ILauncherWrapper, LauncherWrapper>();
            container.BindToSingleton(() => DependencyService.Get<RmqService.IRmqServiceController>());

            // Each resolution builds a resource manager from the Strings resource base name and
            // this app's assembly, together with the stored preferences.
            container.BindTo<IWorkflowResourceManager>(() =>
                new WorkflowResourceManager(
                    Strings.ResourceManager.BaseName,
                    Assembly.GetAssembly(GetType()),
                    Container.Resolve<IPreferencesWrapper>()));
        }

        /// <summary>
        /// Replaces the barcode scanner with UiTestBarcodeScanner and binds that one object both as
        /// IBarcodeScanner and as its concrete type, so resolving either returns the same instance.
        /// </summary>
        public static void InitializeTestScanner()
        {
            Container.RemoveBinding<IBarcodeScanner>();
            Container.RemoveBinding<UiTestBarcodeScanner>();

            var scanner = new UiTestBarcodeScanner();
            Container.BindToConstant<IBarcodeScanner>(scanner);
            Container.BindToConstant(scanner);
        }

        /// <summary>
        /// Rebinds the RMQ service's HTTP provider for a workflow. "cnc", in any letter case, gets
        /// a MicroServiceClientProvider built on the Communications.Http wrapper bound in
        /// UpdateConnectionBindings. Any other id gets a new TmcClientProvider with its own default
        /// HttpClient and a 30-second timeout. A null workflowId throws at ToLowerInvariant.
        /// </summary>
        public void UpdateRmqServiceBindings(string workflowId)
        {
            IHttpClientProvider httpClientProvider;
            if (workflowId.ToLowerInvariant() == "cnc")
            {
                httpClientProvider = new MicroServiceClientProvider(
                    Container.Resolve<Communications.Http.IHttpClientWrapper>(),
                    Container.Resolve<INetworkConnection>(),
                    Container.Resolve<HostSystemProvider>(),
                    Container.Resolve<ISsoClient>(),
                    Container.Resolve<ISecureStorageWrapper>(),
                    Container.Resolve<ISmartflowApp>(),
                    Container.Resolve<IAppInsightHelper>());
            }
            else
            {
                httpClientProvider = new TmcClientProvider(new TmcClientWrapper(
                    new HttpClient { Timeout = TimeSpan.FromSeconds(30) },
                    Container.Resolve<ILogger>(), Container.Resolve<IAppInsightHelper>()));
            }

            Container.RemoveBinding<IHttpClientProvider>();
            Container.RemoveBinding<Elnobex.Mobile.RMQService.HttpClient.IHttpClientWrapper>();
            // The type arguments are inferred from the static types, so these two calls bind
            // IHttpClientProvider and the return type of GetHttpClient, matching the two bindings
            // removed just above.
            Container.BindToConstant(httpClientProvider);
            Container.BindToConstant(httpClientProvider.GetHttpClient());
        }

        /// <summary>
        /// Attaches the default app menu to every view model except the two system details and
        /// provisioning screens, then builds the page through PageFactory.
        /// </summary>
        public Page GetPage(ViewModelBase viewModel)
        {
            if (viewModel.GetType() != typeof(ViewModels.SystemDetailsViewModel) && viewModel.GetType() != typeof(ViewModels.SystemProvisioningViewModel))
            {
                this.AddDefaultMenu(viewModel);
            }

            return this.PageFactory.GetPage(viewModel);
        }

        /// <summary>
        /// Resolves the view model from the container by type, then follows the same menu and page
        /// path as the overload above.
        /// </summary>
        public Page GetPage(Type viewModelType)
        {
            var viewModel = (ViewModelBase)IoC.ServiceLocator.Resolve(viewModelType);
            return this.GetPage(viewModel);
        }

        /// <summary>
        /// Builds a fresh menu for each page from the app, navigation, alerts, page factory, admin
        /// menu and workflow startup services.
        /// </summary>
        private void AddDefaultMenu(ViewModelBase viewModel)
        {
            var alertService = IoC.ServiceLocator.Resolve<IAlertService>();
            var adminMenuHelper = IoC.ServiceLocator.Resolve<IAdminMenuHelper>();
            var workflowStartup = IoC.ServiceLocator.Resolve<IWorkflowStartup>();
            var menuBuilder = new MenuBuilder(this, NavigationService, alertService, PageFactory, adminMenuHelper, workflowStartup, Logger);
            viewModel.Menu = menuBuilder.BuildMenu();
        }

        /// <summary>
        /// Detaches the old workflow before switching, so only one workflow drives navigation. The
        /// new workflow is subscribed before StartFlow or ResumeFlow, so their first status change
        /// reaches Flow_StatusChanged. A null workflow throws at the log line.
        /// </summary>
        public void SetWorkflow(Workflow workflow, bool startFlow = true)
        {
            Logger.LogMessage(LogLevel.Debug, $"SetWorkflow - WorkflowName={workflow.GetType().Name}, startFlow={startFlow}");

            if (CurrentWorkflow != null)
            {
                CurrentWorkflow.StatusChanged -= this.Flow_StatusChanged;
            }

            CurrentWorkflow = workflow;
            CurrentWorkflow.StatusChanged += this.Flow_StatusChanged;
            if (startFlow)
            {
                workflow.StartFlow();
            }
            else
            {
                workflow.ResumeFlow();
            }
        }

        /// <summary>
        /// Suspends the current workflow, if any, on the stack before starting the new one; a push
        /// with no current workflow leaves the stack unchanged.
        /// </summary>
        public void PushWorkflow(Workflow workflow, bool startFlow = true)
        {
            if (CurrentWorkflow != null)
            {
                this.WorkflowStack.Push(CurrentWorkflow);
            }

            this.SetWorkflow(workflow, startFlow);
        }

        /// <summary>
        /// Returns false and leaves CurrentWorkflow unchanged when the stack is empty; the finish
        /// and cancel paths use that result to decide whether to end the journey.
        /// </summary>
        public bool PopWorkflow()
        {
            if (this.WorkflowStack.Count > 0)
            {
                //If we are not logged in then we need to resume the flow
                var startFlow = !IsLoggedIn;
                this.SetWorkflow(this.WorkflowStack.Pop(), startFlow);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Main navigation handler. It closes the previous step's popup, then ignores steps without
        /// an interface. Finish and cancel events pop or end the workflow. Any other event saves
        /// state, shows the current step and refreshes the vehicle platform state. Notifications
        /// are cleared when no workflow is left or the current one is New.
        /// </summary>
        private void Flow_StatusChanged(object sender, EventArgs eventArgs)
        {
            // The direct cast throws InvalidCastException if a workflow raises StatusChanged with
            // any other argument type.
            var workflowEventArgs = (Workflow.WorkflowStatusEventArgs)eventArgs;
            Logger.LogMessage(LogLevel.Debug, $"Flow_StatusChanged WorkflowName={workflowEventArgs.Workflow.GetType().Name}, WorkflowStatusEvent={workflowEventArgs.WorkflowStatusEvent.ToString()}");

            // A popup must be closed before anything else happens, whether or not the next step
            // shows a page.
            if (CurrentWorkflow.PreviousStep != null && CurrentWorkflow.PreviousStep.IsPopup)
            {
                NavigationService.PopPopup();
            }

            if (CurrentWorkflow.CurrentStep != null)
            {
                Logger.LogMessage(LogLevel.Debug, $"Flow_StatusChanged CurrentWorkflowName={CurrentWorkflow.GetType().Name}, CurrentStep={CurrentWorkflow.CurrentStep.Id}, HasInterface={CurrentWorkflow.CurrentStep.HasInterface}");

                // Steps with no interface are recorded but neither saved nor shown, so the visible
                // page stays until an interface step arrives.
                if (!CurrentWorkflow.CurrentStep.HasInterface)
                {
                    this.PreviousWorkflowStep = CurrentWorkflow.CurrentStep;
                    return;
                }
            }
            else
            {
                Logger.LogMessage(LogLevel.Debug, $"Flow_StatusChanged CurrentWorkflowName={CurrentWorkflow.GetType().Name}, CurrentStep=null");
            }

            switch (workflowEventArgs.WorkflowStatusEvent)
            {
                case Workflow.WorkflowAction.FinishFlow:
                    this.CompleteWorkflowIfRequired();
                    this.PreviousWorkflowStep = null;
                    break;
                case Workflow.WorkflowAction.CancelFlow:
                    this.CancelWorkflowIfRequired();
                    this.PreviousWorkflowStep = null;
                    break;
                default:
                    // Popup steps are not persisted; only steps shown as the main page trigger a
                    // state save.
                    if (CurrentWorkflow.CurrentStep != null && !CurrentWorkflow.CurrentStep.IsPopup)
                    {
                        this.SaveState();
                    }

                    this.SetActiveStep();
                    this.PreviousWorkflowStep = CurrentWorkflow.CurrentStep;
                    _vehiclePlatformConnectionHelper.UpdatePlatformState();
                    break;
            }

            // After finish or cancel, CurrentWorkflow may already be null, so both cases are
            // covered here.
            if (CurrentWorkflow == null || CurrentWorkflow.Status == Workflow.WorkflowStatus.New)
            {
                this.RemoveAllNotifications();
            }
        }

        /// <summary>
        /// Resumes a suspended workflow if there is one. Only when nothing was popped and the
        /// current workflow has no step left is the workflow cleared, state saved and the journey
        /// ended.
        /// </summary>
        private void CancelWorkflowIfRequired()
        {
            var popped = this.PopWorkflow();
            if (CurrentWorkflow.CurrentStep == null && !popped)
            {
                this.CurrentWorkflow = null;
                SaveState();
                this.LogonNavigator.CompleteOrCancelJourney();
            }
        }

        /// <summary>
        /// Same pop-first rule as cancelling. When nothing remains, a JourneyFlow ends the journey,
        /// while any other workflow type completes the logon through LogonNavigator.
        /// </summary>
        private void CompleteWorkflowIfRequired()
        {
            var popped = this.PopWorkflow();
            if (CurrentWorkflow.CurrentStep == null && !popped)
            {
                if (CurrentWorkflow is JourneyFlow)
                {
                    CurrentWorkflow = null;
                    SaveState();
                    this.LogonNavigator.CompleteOrCancelJourney();
                }
                else
                {
                    CurrentWorkflow = null;
                    SaveState();
                    this.LogonNavigator.CompleteLogon();
                }
            }
        }

        /// <summary>
        /// Catches and logs every exception, so a failed save never interrupts navigation; OnSleep
        /// calls the state manager directly instead.
        /// </summary>
        public void SaveState()
        {
            try
            {
                _stateManager.SaveState();
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Error, exception);
            }
        }

        /// <summary>
        /// Resolves the step's view model, passing the step as the constructor argument named
        /// "step". It then sets the workflow menu, finds the page definition and builds the page.
        /// The page is pushed as a popup or set as the main page with the workflow's toolbar items.
        /// </summary>
        private void SetActiveStep()
        {
            if (CurrentWorkflow.CurrentStep != null)
            {
                Logger.LogMessage(LogLevel.Debug, $"SetActiveStep CurrentWorkflowName={CurrentWorkflow.GetType().Name} CurrentStepId={CurrentWorkflow.CurrentStep.Id}");
                // A status change that leaves the step unchanged keeps the page already shown
                // instead of rebuilding it.
                if (this.PreviousWorkflowStep == CurrentWorkflow.CurrentStep)
                {
                    //Dont need to repush
                    return;
                }

                var currentViewModel = (ViewModelBase)IoC.ServiceLocator.Resolve(
                    CurrentWorkflow.CurrentStep.ViewModelType,"step",CurrentWorkflow.CurrentStep);
                if (CurrentWorkflow is WorkflowBase)
                {
                    this.SetMenu(CurrentWorkflow.CurrentStep.Workflow as WorkflowBase, currentViewModel);
                }

                var definition = this.GetPageDefinition(_hostSystemProvider.ActiveSystemId, CurrentWorkflow.CurrentStep);
                var stepPage = this.PageFactory.GetPage(currentViewModel, definition);

                if (CurrentWorkflow.CurrentStep.IsPopup)
                {
                    // The page factory must return a PopupPage for popup steps; otherwise this
                    // cast throws.
                    NavigationService.PushPopup((PopupPage)stepPage, false);
                }
                else
                {
                    SetToolbarItems(CurrentWorkflow.CurrentStep.Workflow as WorkflowBase, stepPage);
                    NavigationService.SetMainPage(stepPage);
                }
            }
        }

        /// <summary>
        /// Prefers the step's own definition; otherwise looks it up in the workflow cache, for
        /// example system "S1", workflow "OrderFlow" and step "Scan" give the key
        /// "S1::OrderFlow::Scan".
        /// </summary>
        private PageDefinition GetPageDefinition(string activeSystemId, Step step)
        {
            if (step.PageDefinition != null)
                return step.PageDefinition;

            var key = activeSystemId + "::" + step.Workflow.Name + "::" + step.Id;
            return _workflowCache.Get<PageDefinition>(key);
        }

        /// <summary>
        /// Appends the workflow's toolbar items to the page; a null or empty list adds nothing.
        /// </summary>
        private void SetToolbarItems(WorkflowBase workflow, Page page)
        {
            var toolbarItems = workflow.GetToolBarItems();
            if (toolbarItems != null && toolbarItems.Count > 0)
                foreach (var item in toolbarItems)
                    page.ToolbarItems.Add(item);
        }

        private void RemoveAllNotifications()
        {
            IoC.ServiceLocator.Resolve<INotificationService>().RemoveNotifications();
        }

        /// <summary>
        /// Does nothing when no workflow is current.
        /// </summary>
        public void CancelWorkflow()
        {
            this.CurrentWorkflow?.CancelFlow();
        }

        /// <summary>
        /// Replaces the view model's menu with the workflow's own, overriding any default menu.
        /// </summary>
        public void SetMenu(WorkflowBase workflow, ViewModelBase viewModel)
        {
            viewModel.Menu = workflow.GetMenu();
        }

        /// <summary>
        /// Created in OnStart; OnSleep and OnResume call it without a null check, so they rely on
        /// OnStart having run first.
        /// </summary>
        public BackgroundProcessingCoordinator BackgroundProcessingCoordinator { get; private set; }

        /// <summary>
        /// Creates the background coordinator with a 15-second interval and restores saved state
        /// before the base start runs. It starts the inactivity service only for a logged-in user,
        /// and disables quick launch while the app is in the foreground.
        /// </summary>
        protected override void OnStart()
        {
            Logger.LogEvent("App Started.");
            BackgroundProcessingCoordinator = new BackgroundProcessingCoordinator
            {
                ProcessingInterval = TimeSpan.FromSeconds(15)
            };
            this.BackgroundProcessingCoordinator.OnAppStart();
            this._stateManager.RestoreState();
            base.OnStart();

            if (this.IsLoggedIn && this._smartFlowInactivityService.IsInactivityServiceEnabled)
            {
                this._smartFlowInactivityService.StartInactivityService(true);
            }

            this.VehiclePlatformEnableQuickLaunch(false);
        }

        /// <summary>
        /// Saves state directly, so an exception here is not caught as it is in SaveState.
        /// Inactivity tracking is stopped and saved, and quick launch is enabled while the app is
        /// in the background.
        /// </summary>
        protected override void OnSleep()
        {
            Logger.LogEvent("App Stopped.");
            BackgroundProcessingCoordinator.OnAppSleep();
            _stateManager.SaveState();
            base.OnSleep();

            if (this.IsLoggedIn && this._smartFlowInactivityService.IsInactivityServiceEnabled)
            {
                this._smartFlowInactivityService.StopInactivityService(false);
                this._smartFlowInactivityService.SaveState();
            }

            this.VehiclePlatformEnableQuickLaunch(true);
        }

        /// <summary>
        /// Unlike OnStart, no state is restored on resume; only the coordinator, the inactivity
        /// service and quick launch are refreshed.
        /// </summary>
        protected override void OnResume()
        {
            Logger.LogEvent("App Resumed.");
            BackgroundProcessingCoordinator.OnAppResume();
            base.OnResume();

            if (this.IsLoggedIn && this._smartFlowInactivityService.IsInactivityServiceEnabled)
            {
                this._smartFlowInactivityService.StartInactivityService(true);
            }

            this.VehiclePlatformEnableQuickLaunch(false);
        }

        /// <summary>
        /// Skipped entirely when no vehicle platform is present, i.e. when the type is None.
        /// </summary>
        private void VehiclePlatformEnableQuickLaunch(bool enable)
        {
            if (_vehiclePlatformController.VehiclePlatformType != VehiclePlatform.VehiclePlatformType.None)
            {
                _vehiclePlatformController.EnableQuickLaunch(enable);
            }
        }

        /// <summary>
        /// Ignores the expiry when no one is logged in. The workflow id is read before switching to
        /// the main thread, where "cnc" in any letter case takes the order logout and every other
        /// id takes the TMC journey path.
        /// </summary>
        private void SmartFlowInactivityService_MaxInactivityPeriodExpired(object sender, EventArgs e)
        {
            if (!this.IsLoggedIn)
            {
                this.Logger.LogMessage(LogLevel.Debug, "MaxInactivityPeriodExpired: Not currently logged in");
                return;
            }

            var workflowId = _hostSystemProvider.GetActiveSystem().WorkflowId;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (workflowId.ToLowerInvariant() == "cnc")
                {
                    await this.AutoLogoutFromCncOrder();
                }
                else
                {
                    this.AutoLogoutFromTmcJourney();
                }
            });
        }

        /// <summary>
        /// Stops if the open order cannot be cancelled. Otherwise it swaps to the top suspended
        /// workflow without starting or resuming it and stops CNC notifications. It then logs off
        /// through SSO when SSO is enabled, or completes the current step. Non-persistent data is
        /// cleared last.
        /// </summary>
        private async Task AutoLogoutFromCncOrder()
        {
            var cancelSuccessful = await this.CancelCncOrderFlow();
            if (!cancelSuccessful)
            {
                return;
            }

            this.Logger.LogMessage(LogLevel.Debug, "MaxInactivityPeriodExpired: Handling inactivity logoff");
            // Only one workflow is taken from the stack, and its handler is moved by hand so that
            // Flow_StatusChanged keeps following the current workflow.
            if (this.WorkflowStack.Count > 0)
            {
                this.CurrentWorkflow.StatusChanged -= this.Flow_StatusChanged;
                this.CurrentWorkflow = this.WorkflowStack.Pop();
                this.CurrentWorkflow.StatusChanged += this.Flow_StatusChanged;
            }

            var cncNotificationService = IoC.ServiceLocator.Resolve<ICncNotificationService>();
            cncNotificationService.Stop();

            var ssoClient = IoC.ServiceLocator.Resolve<ISsoClient>();
            if (ssoClient.IsSsoEnabled)
            {
                ssoClient.LogOff(false);
            }
            else
            {
                await this.CurrentWorkflow.CurrentStep.CompleteStep();
            }

            ClearNativeDatabaseHelper.ClearNonPersistentData();
        }

        /// <summary>
        /// Clearing the workflow before calling the navigator matches
        /// EndJourneyAndReturnToStartOnMainThread.
        /// </summary>
        private void AutoLogoutFromTmcJourney()
        {
            // An active journey is never logged off for inactivity; a driver on no journey (on shift)
            // has none to keep.
            if (this.TmcUserSession.JourneyFlowData?.Journey.IsActive == true)
            {
                return;
            }

            this.CurrentWorkflow = null;
            this.LogonNavigator.CompleteOrCancelJourney();
        }

        /// <summary>
        /// Returns true when the current workflow is not an OrderFlow or its order was cancelled.
        /// On failure it restarts the inactivity service and returns false, so the caller skips the
        /// logout.
        /// </summary>
        private async Task<bool> CancelCncOrderFlow()
        {
            if (this.CurrentWorkflow is OrderFlow)
            {
                var orderLogic = IoC.ServiceLocator.Resolve<OrderLogic>();
                if (!(await orderLogic.TriggerCancelOrderAsync()))
                {
                    this.Logger.LogMessage(LogLevel.Error, "CancelCncOrderFlow: Unable to cancel order flow, aborting inactivity auto-logout and restarting inactivity service");
                    this._smartFlowInactivityService.StartInactivityService(false);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The scanner is resolved from whatever binding is current, so InitializeTestScanner must
        /// run before App is constructed for the test scanner to be the one initialised.
        /// </summary>
        private void InitialiseBarcodeScanner()
        {
            var barcodeScanner = IoC.ServiceLocator.Resolve<IBarcodeScanner>();
            barcodeScanner.InitialiseScanner();
        }

        /// <summary>
        /// Turns off fade animation and placeholder transforms in the global FFImageLoading
        /// configuration, then preloads seven SVG icons. Android loads them as compiled resources
        /// by name, and other platforms load them as files with a .svg extension.
        /// </summary>
        private void PreloadSvgImages()
        {
            FFImageLoading.Config.Configuration defaultConfig = FFImageLoading.Config.Configuration.Default;
            defaultConfig.FadeAnimationEnabled = false;
            defaultConfig.TransformPlaceholders = false;
            FFImageLoading.ImageService.Instance.Initialize(defaultConfig);

            var svgList = new List<string>();
            svgList.Add("icon_parcel_collection");
            svgList.Add("icon_parcel_delivery");
            svgList.Add("icon_status_square");
            svgList.Add("icon_parcel_multiple");
            svgList.Add("icon_view_map");
            svgList.Add("icon_geofence_management");
            svgList.Add("icon_refresh");

            foreach (var svg in svgList)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    FFImageLoading.ImageService.Instance.LoadCompiledResource(svg)
                        .WithCustomDataResolver(new FFImageLoading.Svg.Platform.SvgDataResolver(0, 0, true))
                        .Preload();
                }
                else
                {
                    FFImageLoading.ImageService.Instance.LoadFile(svg + ".svg")
                        .WithCustomDataResolver(new FFImageLoading.Svg.Platform.SvgDataResolver(0, 0, true))
                        .Preload();
                }
            }
        }

        /// <summary>
        /// Runs every upgrade step whose number is above the stored version. Example: a stored 0
        /// runs the workflow-preferences step and then the site-visit step and stores 2, while a
        /// stored 2 returns at once.
        /// </summary>
        private void Upgrade()
        {
            var version = Preferences.Get(UpgradeVersionKey, 0);

            if (version >= UpgradeVersion) return;

            // Writes the per-system workflow and logon preferences, keyed by the active system id;
            // with no active system nothing is written, but the version still advances.
            if (version < UpgradeSupportedWorkflows)
            {
                var system = IoC.ServiceLocator.Resolve<IHostSystemProvider>().GetActiveSystem();
                if (system != null)
                {
                    switch (system.WorkflowId.ToLowerInvariant())
                    {
                        // The Aggregates workflow id and "melmemex" get the same settings.
                        case SupportedWorkflows.Aggregates:
                        case "melmemex":
                            Preferences.Set("Workflow.PrimaryFlow.Name", "AggregatesFlow", system.Id);
                            Preferences.Set("Workflow.Logon.Type", "DriverPin", system.Id);
                            Preferences.Set("Workflow.Logon.Navigator", "OnShift", system.Id);
                            Preferences.Set("Workflow.JourneyInformationFlow.Name", "MelmemexJourneyInformationFlow", system.Id);
                            break;
                        case "cnc":
                            Preferences.Set("Workflow.PrimaryFlow.Name", "OrderFlow", system.Id);
                            Preferences.Set("Workflow.Logon.Type", "ClickAndCollect", system.Id);
                            Preferences.Set("Workflow.Logon.Navigator", "ClickAndCollect", system.Id);
                            break;
                        case "demo":
                            Preferences.Set("Workflow.PrimaryFlow.Name", "StandardJourneyFlow", system.Id);
                            Preferences.Set("Workflow.SiteFlow.Name", "StandardSiteFlow", system.Id);
                            Preferences.Set("Workflow.ConsignmentFlow.Name", "StandardConsignmentFlow", system.Id);
                            Preferences.Set("Workflow.JourneyInformationFlow.Name", "StandardJourneyInformationFlow", system.Id);
                            Preferences.Set("Workflow.Logon.Type", "HaulierPin", system.Id);
                            Preferences.Set("Workflow.Logon.Navigator", "JourneyLogonByRouteId", system.Id);
                            break;
                        case "esl":
                            Preferences.Set("Workflow.PrimaryFlow.Name", "ESLJourneyFlow", system.Id);
                            Preferences.Set("Workflow.SiteFlow.Name", "EslSiteFlow", system.Id);
                            Preferences.Set("Workflow.ConsignmentFlow.Name", "EslConsignmentFlow", system.Id);
                            Preferences.Set("Workflow.JourneyInformationFlow.Name", "EslJourneyInformationFlow", system.Id);
                            Preferences.Set("Workflow.Logon.Type", "HaulierPin", system.Id);
                            Preferences.Set("Workflow.Logon.Navigator", "JourneyLogonByRouteId", system.Id);
                            break;
                        case "gist":
                            Preferences.Set("Workflow.PrimaryFlow.Name", "GistJourneyFlow", system.Id);
                            Preferences.Set("Workflow.SiteFlow.Name", "GistSiteFlow", system.Id);
                            Preferences.Set("Workflow.JourneyInformationFlow.Name", "GistJourneyInformationFlow", system.Id);
                            Preferences.Set("Workflow.Logon.Type", "HaulierPin", system.Id);
                            Preferences.Set("Workflow.Logon.Navigator", "JourneyLogonByRouteId", system.Id);
                            break;
                        // Any workflow id not listed gets only the logon type.
                        default:
                            Preferences.Set("Workflow.Logon.Type", "DriverPin", system.Id);
                            break;
                    }
                }
            }

            if (version < UpgradeFirstLastSiteVisits)
            {
                this.ProcessUpgradeFirstLastSiteVisits();
            }

            // Written even when a step did nothing or gave up early, so neither step runs again on
            // later starts.
            Preferences.Set(UpgradeVersionKey, UpgradeVersion);
        }

        /// <summary>
        /// Upgrades saved state only when the user is logged in on a journey. It loads the AppState
        /// document, deserializes the saved workflow from its type name and JSON, and refreshes the
        /// journey's first and last site visits. It then saves the reserialized JSON back. A
        /// failure while reading is logged as critical and the step is skipped.
        /// </summary>
        private void ProcessUpgradeFirstLastSiteVisits()
        {
            this.Logger.LogMessage(LogLevel.Debug, "ProcessUpgradeFirstLastSiteVisits - Upgrading First and Last SiteVisits Property");

            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            AppData appData = null;
            try
            {
                appData = couchbaseDataService.Get<AppData>(Mobile.Core.Data.Couchbase.EntityBase<AppData>.KeyForId("AppState"));
            }
            catch (Exception ex)
            {
                this.Logger.LogException(LogLevel.Critical, ex);
                return;
            }

            if (appData?.Status != AppStateStatus.LoggedInOnJourney)
            {
                return;
            }

            // The session is given an empty journey before the saved workflow is deserialized.
            this.TmcUserSession.JourneyFlowData = new JourneyFlowData(new Data.SmartFlow.Journey());
            var serializer = new WorkflowSerializer();
            var deserializer = new WorkflowDeserializer(WorkflowHelper.DefaultWorkflowDeserializerSettings);
            var type = Type.GetType(appData.CurrentWorkflowType);
            var workflow = deserializer.DeserializeWorkflowFromJson(appData.CurrentWorkflowJson, type);

            ((JourneyFlow)workflow).JourneyFlowData.Journey.RefreshFirstAndLastSiteVisits();
            appData.CurrentWorkflowJson = serializer.SerializeWorkflowToJson(workflow);
            couchbaseDataService.Save(appData);
            this.Logger.LogMessage(LogLevel.Debug, "ProcessUpgradeFirstLastSiteVisits - Upgrade of First and Last SiteVisits Property was successful");
        }

        /// <summary>
        /// Reads a colour from the application resources; the lookup or the cast throws if the key
        /// is absent or the value is not a Color.
        /// </summary>
        public Color GetColourResource(string resourceKey)
        {
            return (Color)Resources[resourceKey];
        }

        /// <summary>
        /// Checks the static current application's MainPage, not a field of this instance.
        /// </summary>
        public bool CheckIfApplicationMainPageIsNull => Xamarin.Forms.Application.Current.MainPage == null;
    }
}
