/*
 * Applies server responses to a host system and resets the app when the active host system
 * changes. At logon, each data set that comes with a non-empty version string and a non-null
 * payload is stored, and its version is recorded on the HostSystem, which is then saved.
 * TestSystem registers the device with a system and applies only configuration and capabilities.
 * HandleUpdatedSystem rebinds clients, stops the vehicle platform, clears workflow caches and app
 * state, and restarts the workflow startup. Version numbers written to the HostSystem here are
 * read back by GetUserLogonDeviceFromSystem to build the next request.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.VehiclePlatform;
using IHostSystemHandler = Elnobex.SmartFlow.Data.SmartFlow.IHostSystemHandler;
using TmcData = Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow
{
    internal class Systems : ISystems, IHostSystemHandler
    {
        /// <summary>
        /// Services are resolved once in the constructor and shared by every method below.
        /// </summary>
        private readonly ISmartflowApp _app;
        private readonly IWorkflowStartup _workflowStartup;
        private readonly Mobile.Core.Data.Couchbase.ICouchbaseDataService _couchbaseDataService;
        private readonly ILogger _logger;
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private readonly Helpers.IVehiclePlatformConnectionHelper _vehiclePlatformConnectionHelper;

        public Systems()
        {
            _app = ServiceLocator.Resolve<ISmartflowApp>();
            _workflowStartup = ServiceLocator.Resolve<IWorkflowStartup>();
            _couchbaseDataService = ServiceLocator.Resolve<Mobile.Core.Data.Couchbase.ICouchbaseDataService>();
            _logger = ServiceLocator.Resolve<ILogger>();
            _vehiclePlatformController = ServiceLocator.Resolve<IVehiclePlatformController>();
            _vehiclePlatformConnectionHelper = ServiceLocator.Resolve<Helpers.IVehiclePlatformConnectionHelper>();
        }

        /// <summary>
        /// Builds the logon device from the version strings stored on the system, so the server can
        /// tell which data sets the device already has. int.Parse throws a FormatException if the
        /// app build number is not purely numeric.
        /// </summary>
        public static TMCRWSRequestMeta.Core.RequestObjects.UserLogonDevice GetUserLogonDeviceFromSystem(HostSystem system)
        {
            var adminUtils = ServiceLocator.Resolve<IAdminUtils>();
            return new TMCRWSRequestMeta.Core.RequestObjects.UserLogonDevice
            {
                AppVersion = int.Parse(adminUtils.AppBuildNumber()),
                ConfigVersion = system.ConfigurationVersion,
                CapabilitiesVersion = system.CapabilitiesVersion,
                ClauseCodeVersion = system.ClauseCodeVersion,
                TaskDefinitionsVersion = system.TaskDefinitionsVersion,
                VehicleProfilesVersion = system.VehicleProfilesVersion
            };
        }

        /// <summary>
        /// Only configuration and capabilities are handled here. Changes are made to the passed
        /// object only; nothing is saved in this method.
        /// </summary>
        private void AddConfigResponseToSystem(HostSystem system, TMCRWSRequestMeta.Core.ResponseObjects.AddDeviceResponse response)
        {
            if(!String.IsNullOrEmpty(response.ConfigVersion) && response.Configuration != null)
            {
                OnNewConfiguration(system,response.ConfigVersion, response.Configuration);
            }

            if (!String.IsNullOrEmpty(response.CapabilitiesVersion) && response.Capabilities != null)
            {
                OnNewCapabilities(system,response.CapabilitiesVersion, response.Capabilities);
            }
        }

        /// <summary>
        /// Each block is skipped unless the version is non-empty and the payload is non-null. For
        /// example, a configuration list that comes with an empty ConfigVersion is ignored, and the
        /// stored version stays as it was. An empty but non-null list does pass the check and
        /// replaces the stored data with nothing.
        /// </summary>
        public void AddLogonResponseToSystem(HostSystem system, TMCRWSRequestMeta.Core.ResponseObjects.RwsLogon rwsLogon)
        {
            if (!String.IsNullOrEmpty(rwsLogon.ConfigVersion) && rwsLogon.Configuration != null)
            {
                OnNewConfiguration(system,rwsLogon.ConfigVersion, rwsLogon.Configuration);
            }

            if (!String.IsNullOrEmpty(rwsLogon.CapabilitiesVersion) && rwsLogon.Capabilities != null)
            {
                OnNewCapabilities(system,rwsLogon.CapabilitiesVersion, rwsLogon.Capabilities);
            }

            if (!String.IsNullOrEmpty(rwsLogon.ClauseCodeVersion) && rwsLogon.ClauseCodes != null)
            {
                OnNewClauseCodes(system,rwsLogon.ClauseCodeVersion, rwsLogon.ClauseCodes);
            }

            if (!String.IsNullOrEmpty(rwsLogon.TaskDefinitionsVersion) && rwsLogon.TaskDefinitions != null)
            {
                OnNewTaskDefinitions(system, rwsLogon.TaskDefinitionsVersion, rwsLogon.TaskDefinitions);
            }

            if (!String.IsNullOrEmpty(rwsLogon.VehicleProfilesVersion) && rwsLogon.VehicleProfiles != null)
            {
                OnNewVehicleProfiles(system, rwsLogon.VehicleProfilesVersion, rwsLogon.VehicleProfiles);
            }

            // The system is saved once, after every block, so all the new version numbers are
            // stored together.
            _couchbaseDataService.Save(system);
        }
    
        private void OnNewConfiguration(HostSystem system, string configVersion, System.Collections.Generic.List<TMCRWSRequestMeta.Core.ResponseObjects.Property> configuration)
        {
            var preferes = ServiceLocator.Resolve<IPreferencesWrapper>();
            // Preferences are grouped per system under "Tmc." plus the system Id, so two host
            // systems never share configuration keys.
            var keyPrefix = "Tmc." + system.Id;
            // Clear is called with the same prefix that every Set below uses, before any new value
            // is written.
            preferes.Clear(keyPrefix);

            foreach (var prop in configuration)
            {
                preferes.Set(prop.PropertyName, prop.PropertyValue, keyPrefix);
            }

            // The version is set only after every property has been written. If a Set throws, the
            // old version stays on the system.
            system.ConfigurationVersion = configVersion;
            _logger.LogMessage(LogLevel.Info, $"Systems.OnNewConfiguration() ConfigurationVersion={configVersion} ConfigurationCount={configuration.Count}");
        }

        private void OnNewCapabilities(HostSystem system, string capabilitiesVersion, System.Collections.Generic.List<string> capabilities)
        {

            // Replaces the list in place, so the system's Capabilities collection ends up holding
            // exactly the received items.
            system.Capabilities.Clear();
            system.CapabilitiesVersion = capabilitiesVersion;

            foreach (var capability in capabilities)
            {
                system.Capabilities.Add(capability);
            }

            _logger.LogMessage(LogLevel.Info, $"Systems.OnNewCapabilities() CapabilitiesVersion={capabilitiesVersion}, CapabliltiesCount={system.Capabilities.Count}");
        }

        private void OnNewClauseCodes(HostSystem system, string clauseCodeVersion, System.Collections.Generic.List<TMCRWSRequestMeta.Core.ResponseObjects.ClauseCode> clauseCodes)
        {
            system.ClauseCodeVersion = clauseCodeVersion;

            var mapper = new Data.Mappers.TmcDataMapper();
            // A new Clauses object is built for the system Id and filled only from this response.
            var clauses = new TmcData.Clauses(system.Id);

            foreach (var code in clauseCodes)
            {
                clauses.Codes.Add(mapper.Map(code));
            }

            _couchbaseDataService.Save(clauses);
            _logger.LogMessage(LogLevel.Info, $"Systems.OnNewClauseCodes() ClauseCodeVersion={clauseCodeVersion}, ClauseCodesCount={clauses.Codes.Count}");
        }

        private void OnNewTaskDefinitions(HostSystem system, string taskDefinitionsVersion, System.Collections.Generic.List<TMCRWSRequestMeta.Core.ResponseObjects.TaskDefinition> responseTaskDefinitions)
        {
            system.TaskDefinitionsVersion = taskDefinitionsVersion;

            // The Key comes from the system Id in the same way each time, so every save for one
            // system uses the same key.
            var tmcTaskDefinitions = new TmcData.TaskDefinitions
            {
                Id = system.Id,
                Key = Mobile.Core.Data.Couchbase.EntityBase<TmcData.TaskDefinitions>.KeyForId(system.Id),
                Definitions = new System.Collections.Generic.List<TmcData.TaskDefinition>()
            };

            var mapper = new Data.Mappers.TmcDataMapper();
            foreach (var defintion in responseTaskDefinitions)
            {
                tmcTaskDefinitions.Definitions.Add(mapper.Map(defintion));
            }

            _couchbaseDataService.Save(tmcTaskDefinitions);
            _logger.LogMessage(LogLevel.Info, $"Systems.OnNewTaskDefinitions() TaskDefinitionsVersion={taskDefinitionsVersion}, taskDefinitionsCount={tmcTaskDefinitions.Definitions.Count}");
        }

        private void OnNewVehicleProfiles(HostSystem system, string vehicleProfilesVersion, System.Collections.Generic.List<TMCRWSRequestMeta.Core.ResponseObjects.VehicleProfile> responseVehicleProfiles)
        {
            system.VehicleProfilesVersion = vehicleProfilesVersion;

            // Keyed from the system Id in the same way as the task definitions above.
            var tmcVehicleProfiles = new TmcData.VehicleProfiles
            {
                Id = system.Id,
                Key = Mobile.Core.Data.Couchbase.EntityBase<TmcData.VehicleProfiles>.KeyForId(system.Id),
                Profiles = new System.Collections.Generic.List<TmcData.VehicleProfile>()
            };

            var mapper = new Data.Mappers.TmcDataMapper();
            foreach (var profile in responseVehicleProfiles)
            {
                tmcVehicleProfiles.Profiles.Add(mapper.Map(profile));
            }

            _couchbaseDataService.Save(tmcVehicleProfiles);
            _logger.LogMessage(LogLevel.Info, $"Systems.OnNewVehicleProfiles() VehicleProfilesVersion={vehicleProfilesVersion}, VehicleProfilesCount={tmcVehicleProfiles.Profiles.Count}");
        }

        /// <summary>
        /// Returns true only if the device registration call and the config update both complete.
        /// Any exception is logged and turns into false.
        /// </summary>
        public async Task<bool> TestSystem(HostSystem system)
        {
            try
            {
                var tmcClient = ServiceLocator.Resolve<ITmcClient>();
                // Only the configuration and capabilities versions are sent. AppVersion and the
                // other versions stay at their defaults in this request.
                var addDeviceResponse = await tmcClient
                    .AddDeviceToSystem(system.TmcBaseUrl, ServiceLocator.Resolve<Mobile.Device.DeviceInformation.IDeviceInfo>().DeviceId(),
                        new TMCRWSRequestMeta.Core.RequestObjects.UserLogonDevice
                        {
                            ConfigVersion = system.ConfigurationVersion,
                            CapabilitiesVersion = system.CapabilitiesVersion
                        });
                AddConfigResponseToSystem(system,addDeviceResponse);
                return true;
            }
            catch (Exception e)
            {
                _logger.LogMessage(LogLevel.Warning, "TestSystem baseApiUri=" + system.TmcBaseUrl + " ex=" + e.Message);
                _logger.LogException(LogLevel.Warning, e);
            }
            return false;
        }

        /// <summary>
        /// Order matters: clients and bindings are switched to the new system before the old
        /// workflow state is cleared, and the workflow restarts last, on clean state.
        /// </summary>
        public void HandleUpdatedSystem(HostSystem newSystem)
        {
            ServiceLocator.Resolve<ISsoClient>().OnHostSystemChanged();
            ServiceLocator.Resolve<IMicroServiceClientProvider>().UpdateClient();
            _app.UpdateRmqServiceBindings(newSystem.WorkflowId);

            // Only VehiclePlatformException is caught here. Any other exception from Stop ends
            // this method before the caches are cleared.
            try
            {
                if (_vehiclePlatformController.IsInitialized)
                {
                    _vehiclePlatformController.Stop();
                    _vehiclePlatformConnectionHelper.StopPlatformStateChangedEventHandling();
                }
            }
            catch (Exceptions.VehiclePlatformException exc)
            {
                _logger.LogException(LogLevel.Warning, exc);
            }

            var cache = ServiceLocator.Resolve<IWorkflowCache>();

            // The null-conditional guard lets the reset go on when no workflow cache is resolved.
            cache?.Clear();

            try
            {
                // A failure to purge stored cache items is logged but does not stop the reset.
                _couchbaseDataService.PurgeAll<WorkflowCacheItem>();
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Warning, e);
            }

            _app.WorkflowStack.Clear();
            _app.Vehicle = null;

            // State is saved after the stack and vehicle are cleared, so the stored state matches
            // the reset before Start runs.
            _app.SaveState();

            _workflowStartup.Start();
        }
    }
}
