/*
 * Application base class that sets up shared services, then the app itself. The constructor builds
 * or reuses the static IoC container, binds this instance as IApplication, initializes the
 * Couchbase and Realm data services once per process, and calls Init. Init resolves the logger,
 * navigation service, data proxy and page factory, then runs the bootstrapper. Since the container
 * and init flag are static, a later instance skips both setups but still rebinds IApplication and
 * reruns Init. Lifecycle overrides log through Logger, which Init sets.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Data.Realm;
using Elnobex.Mobile.Device;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.DataService;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.UI;
using Elnobex.Mobile.Core.Utils;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Ui.Themes;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Realms;


namespace Elnobex.Mobile.Core
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[ExcludeFromCodeCoverage]
	public partial class AppBase : Xamarin.Forms.Application, IApplication
	{
		const string DefaultCouchbaseDatabaseName = "Default.couchbase";
		static bool _dataServicesInitialized;
		public IPageFactory PageFactory { get; private set; }
		public IDataServiceProxy DataServiceProxy { get; private set; }
		public INavigationService NavigationService { get; protected set; }
		public ILogger Logger { get; private set; }
		protected static IContainer Container { get; private set; }

		public AppBase(
				ulong realmSchemaVersion = default,
				RealmConfiguration migrationConfiguration = null,
				RealmConfiguration.MigrationCallbackDelegate onMigration = null,
			  string realmDatabaseName = null,
				string couchbaseDatabaseName = DefaultCouchbaseDatabaseName,
				DatabaseConfiguration couchbaseDatabaseConfiguration = null)
		{
			InitializeComponent();

			CreateIocContainer();
			// Removing first replaces any IApplication binding left by an earlier instance, since
			// the container outlives instances.
			Container.RemoveBinding<IApplication>();
			Container.BindToConstant<IApplication>(this);

			InitializeDataServices(realmSchemaVersion, migrationConfiguration, onMigration,
				                   realmDatabaseName, couchbaseDatabaseName, couchbaseDatabaseConfiguration);

			// Init must follow CreateIocContainer because it resolves everything through
			// ServiceLocator.
			Init();
		}

		void CreateIocContainer()
		{
			if (Container != null)
				return;

			Container = new IocContainer.IoC.Container();
			// Bindings are added before the container is published to ServiceLocator.
			InitializeIocContainer(Container);
			ServiceLocator.SetContainer(Container);
		}

		/// <summary>
		/// Runs inside the base constructor, so an override executes before any derived constructor
		/// body and cannot rely on fields that constructor sets.
		/// </summary>
		protected virtual void InitializeIocContainer(IContainer container)
		{
			container.AddDefaultLoggingBindings();
			container.AddDefaultLocalisationBindings();
			container.AddDefaultDataBindings();
			container.AddDefaultCouchbaseBindings();
			container.AddDefaultDeviceBindings();
			container.AddDefaultCoreBindings();
		}

		void InitializeDataServices(
			ulong realmSchemaVersion, 
			RealmConfiguration realmConfiguration,
			RealmConfiguration.MigrationCallbackDelegate realmMigrationCallback, 
			string realmDatabaseName, string couchbaseDatabaseName,
			DatabaseConfiguration couchbaseDatabaseConfiguration)
		{
			if (_dataServicesInitialized)
				return;

			// Couchbase is initialized before Realm, and the flag is set only after both calls
			// return, so a throw leaves it false.
			ServiceLocator.Resolve<ICouchbaseDataService>().Init(couchbaseDatabaseName, couchbaseDatabaseConfiguration);
			ServiceLocator.Resolve<IDataService>().Init(realmConfiguration, realmSchemaVersion, realmMigrationCallback, realmDatabaseName);
			_dataServicesInitialized = true;
		}

		public static AppBase GetCurrentApp()
		{
			// A null Current yields null; any other Application type throws InvalidCastException.
			return (AppBase)Current;
		}

		public void ProcessBootstrapper(IBootstrapper bootstrapper)
		{
			// PageFactory is assigned in Init, so this needs Init to have run first.
			bootstrapper.RegisterPages(PageFactory);
			bootstrapper.RegisterTemplates(PageFactory);
			bootstrapper.RegisterResources(ServiceLocator.Resolve<ILocalisationRegister>());
		}

		public Version AssemblyVersion { get { return AssemblyUtils.GetVersion(GetType()); } }
		public string AssemblyVersionString { get { return AssemblyVersion.ToString(); } }

		public INavigationPage NavigationPage
		{
			// A new wrapper is made on each read, and MainPage that is not a NavigationPage is
			// passed as null.
			get { return new NavigationPageWrapper(MainPage as Xamarin.Forms.NavigationPage); }
		}

		public void Init()
		{
			Resources.MergeDictionary(new DefaultTheme());
			// Encryption is switched on before the logger is resolved and writes its first
			// message.
			ServiceLocator.Resolve<IFileLogger>().UseEncryption = true;
			Logger = ServiceLocator.Resolve<ILogger>();
			Logger.LogMessage(LogLevel.Information, "Init() **** application start ****");
			NavigationService = ServiceLocator.Resolve<INavigationService>();
			DataServiceProxy = ServiceLocator.Resolve<IDataServiceProxy>();
			PageFactory = ServiceLocator.Resolve<IPageFactory>();
			ProcessBootstrapper(new Bootstrapper());
		}

		protected override void OnStart()
		{
			Logger.LogEvent("ApplicationExecution", new Dictionary<string, object> { { "State", "OnStart" } });
			base.OnStart();
		}

		protected override void OnResume()
		{
			Logger.LogEvent("ApplicationExecution", new Dictionary<string, object> { { "State", "OnResume" } });
			base.OnResume();
		}

		protected override void OnSleep()
		{
			Logger.LogEvent("ApplicationExecution", new Dictionary<string, object> { { "State", "OnSleep" } });
			base.OnSleep();
		}
	}
}
