/*
 * Downloads a host system's workflow from the micro service and writes it to a folder named after
 * the system id, under the application directory. The stored WorkflowVersion, plus a server check,
 * decides whether a download is needed. A download then clears the in-memory and Couchbase
 * workflow caches, writes each definition file, the config and any base64 assets, and saves the
 * new version on the host system. The organisation id comes from a per-system preference and must
 * be present. Failures are logged and reported as false, and only a successful download from the
 * parameterless entry point notifies the SSO client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.DataService;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Data;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Helpers
{
    public class WorkflowDownloader : IWorkflowDownloader
    {
        private readonly ISmartflowApp _app;
        private readonly ILogger _logger;
        private readonly IMicroServiceClient _microServiceClient;
        private readonly IFileHandler _fileHandler;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IDataServiceProxy _dataServiceProxy;
        private readonly IWorkflowCache _workflowCache;

        /// <summary>
        /// Every dependency is required: a null argument throws ArgumentNullException here rather
        /// than later, during a download.
        /// </summary>
        public WorkflowDownloader(ISmartflowApp app,
                                  ILogger logger,
                                  IMicroServiceClient microServiceClient,
                                  IFileHandler fileHandler,
                                  IHostSystemProvider hostSystemProvider,
                                  IPreferencesWrapper preferencesWrapper,
                                  IDataServiceProxy dataServiceProxy,
                                  IWorkflowCache workflowCache)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _microServiceClient = microServiceClient ?? throw new ArgumentNullException(nameof(microServiceClient));
            _fileHandler = fileHandler ?? throw new ArgumentNullException(nameof(fileHandler));
            _hostSystemProvider = hostSystemProvider ?? throw new ArgumentNullException(nameof(hostSystemProvider));
            _preferencesWrapper = preferencesWrapper ?? throw new ArgumentNullException(nameof(preferencesWrapper));
            _dataServiceProxy = dataServiceProxy ?? throw new ArgumentNullException(nameof(dataServiceProxy));
            _workflowCache = workflowCache ?? throw new ArgumentNullException(nameof(workflowCache));
        }

        /// <summary>
        /// Works on whatever GetActiveSystem returns, and never deletes old files first.
        /// </summary>
        public async Task DownloadWorkflow()
        {
            _logger.LogMessage(LogLevel.Info, nameof(DownloadWorkflow));

            var hostSystem = _hostSystemProvider.GetActiveSystem();

            // A false result covers both an up-to-date workflow and a logged failure; in either
            // case the SSO client is not notified.
            if (!await DownloadWorkflow(hostSystem, false)) return;

            try
            {
                // ISsoClient is resolved from the service locator on each call. A failure to
                // resolve it or to notify is logged and swallowed, so the finished download still
                // stands.
                IoC.ServiceLocator.Resolve<ISsoClient>().OnWorkflowDownloaded();
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }

        /// <summary>
        /// Returns true only when a new workflow was written and its version saved. It returns
        /// false when no newer version exists or when any step inside the try threw; exceptions
        /// from that block never escape.
        /// </summary>
        public async Task<bool> DownloadWorkflow(HostSystem system, bool deleteOldWorkflowFiles = false)
        {
            // These two lines run before the try, so a null system throws NullReferenceException
            // out of this method instead of returning false.
            var downloadWorkflowId = GetWorkflowId(system);
            _logger.LogMessage(LogLevel.Info, $"DownloadWorkflow system={system.Name} workflowId={downloadWorkflowId}");

            try
            {
                // Deletion happens before the organisation id is checked, so the old .json files
                // are gone even when that check throws and nothing new is downloaded.
                if (deleteOldWorkflowFiles)
                {
                    DeleteOldWorkflowFiles(system.Id);
                }

                var organisationId = GetOrganisationId(system);

                _logger.LogMessage(LogLevel.Info, $"WorkflowDownloader downloadWorkflowId={downloadWorkflowId}");

                if (await ShouldDownloadWorkflow(system, organisationId))
                {
                    var workflowVersion = await DownloadWorkflow(system.Id, organisationId, downloadWorkflowId);
                    // The version is saved only after every file has been written. If a write
                    // throws, the system keeps its previous WorkflowVersion, although the caches
                    // are already cleared and earlier files may already be rewritten.
                    system.WorkflowVersion = workflowVersion;
                    _dataServiceProxy.CouchbaseDataService.Save(system);

                    return true;
                }
            }
            catch (UnsuccessfulResponseException ex)
            {
                if (ex.HttpStatusCode == HttpStatusCode.OK)
                {
                    // Log download error with log level Warn for cases where the current workflow is up-to-date 
                    LogDownloadError(ex, LogLevel.Warn, "Not Found");
                }
                else
                {
                    // Log all other download errors with log level Error                 
                    LogDownloadError(ex, LogLevel.Error, ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Catches everything else, including a missing organisation id, JSON or base64
                // parse errors, and a name rejected by EnsurePathIsInsideDirectory.
                LogDownloadError(ex, LogLevel.Error, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Removes the .json files that GetAllFiles matches in the system folder, which covers the
        /// definitions and config. Asset files with other extensions stay. A missing folder is not
        /// an error.
        /// </summary>
        private void DeleteOldWorkflowFiles(string systemId)
        {
            var directoryPath = Path.Combine(_fileHandler.GetApplicationDirectoryPath(), systemId);

            if (_fileHandler.CheckIfDirectoryExists(directoryPath))
            {
                var files = _fileHandler.GetAllFiles(directoryPath, "*.json");

                foreach (var file in files)
                {
                    _fileHandler.DeleteFile(file);
                }
            }
        }

        /// <summary>
        /// Logs the exception at the chosen level and records a "Workflow Download Failed" event
        /// whose Exception entry is the message passed in, not necessarily the exception's own
        /// text.
        /// </summary>
        private void LogDownloadError(Exception ex, LogLevel logLevel, string message)
        {                                                                
            _logger.LogException(logLevel, ex);
            _logger.LogEvent("Workflow Download Failed", new Dictionary<string, object> { { "Exception", message } });
        }

        /// <summary>
        /// Short-circuits: a null, empty or whitespace WorkflowVersion, as on a fresh HostSystem,
        /// gives true with no network call. Otherwise the server is asked using the stored
        /// WorkflowId, which may be empty, rather than the fallback id from GetWorkflowId that the
        /// download itself uses.
        /// </summary>
        private async Task<bool> ShouldDownloadWorkflow(HostSystem system, string organisationId) =>
            string.IsNullOrWhiteSpace(system.WorkflowVersion) ||
            await _microServiceClient.CheckIfWorkflowNewerVersionIsAvailableToDownload(system.WorkflowId, system.WorkflowVersion, _app.AppBuildNumber,
                                                                                       organisationId);

        /// <summary>
        /// Returns the version reported by the server, which the caller saves. The caches are
        /// cleared before any file is written, so nothing built from the earlier workflow is
        /// reused.
        /// </summary>
        private async Task<string> DownloadWorkflow(string systemId, string organisationId, string downloadWorkflowId)
        {
            var workflow = await _microServiceClient.GetWorkflow(organisationId, downloadWorkflowId, _app.AppBuildNumber);

            // WorkflowJson must be a JSON object whose values are strings. Each key becomes a file
            // name and each value that file's text.
            var workflowFiles = JsonConvert.DeserializeObject<Dictionary<string, string>>(workflow.WorkflowJson);

            _logger.LogMessage(LogLevel.Info, $"Processing downloaded files for '{workflow.WorkflowId}' version: {workflow.Version}");

            // Clear any cached items form previous Workflow version
            _workflowCache.Clear();
            _dataServiceProxy.CouchbaseDataService.PurgeAll<WorkflowCacheItem>();

            // Create workflow definition files
            foreach (var fileName in workflowFiles.Keys)
            {
                // Each key goes to its own lowercased .json file. Keys that differ only in case
                // share one file, and the last one written wins; a key named config in any casing
                // is overwritten by the Config file written next.
                CreateWorkflowFile(systemId, fileName, workflowFiles[fileName]);
            }

            // Create workflow config file - supplied separately to simplify integrating with MicroService API, which exposes separate methods for handling Workflow and Config.
            CreateWorkflowFile(systemId, "Config", workflow.ConfigJson);

            // Assets are optional: a blank AssetsJson, or an empty object, writes nothing. Each
            // value must be base64 and is saved as raw bytes under its lowercased name, with no
            // extension added.
            if (!string.IsNullOrWhiteSpace(workflow.AssetsJson))
            {
                var assetFiles = JsonConvert.DeserializeObject<Dictionary<string, string>>(workflow.AssetsJson);

                if (assetFiles.Count > 0)
                {
                    // Create asset files
                    foreach (var fileName in assetFiles.Keys)
                    {
                        CreateAssetFile(systemId, fileName, assetFiles[fileName]);
                    }
                }
            }

            return workflow.Version;
        }

        /// <summary>
        /// Writes one text file to &lt;app dir&gt;/&lt;systemId&gt;/&lt;lowercased name&gt;.json,
        /// creating the folder on first use and otherwise deleting any existing file first. For
        /// example, systemId "sys1" with the name "Config" gives sys1/config.json.
        /// </summary>
        private void CreateWorkflowFile(string systemId, string filename, string workflowJson)
        {
            var directoryPath = Path.Combine(_fileHandler.GetApplicationDirectoryPath(), systemId);
            var workflowFilePath = Path.Combine(directoryPath, filename.ToLowerInvariant() + ".json");
            // The path check runs before any delete or write, so a rejected name changes nothing
            // on disk.
            EnsurePathIsInsideDirectory(directoryPath, workflowFilePath);

            if (_fileHandler.CheckIfDirectoryExists(directoryPath))
            {
                _fileHandler.DeleteFile(workflowFilePath);
            }
            else
            {
                _fileHandler.CreateDirectory(directoryPath);
            }

            _fileHandler.SaveTextFile(workflowFilePath, workflowJson);
        }

        /// <summary>
        /// Uses the same folder handling as CreateWorkflowFile, but keeps the name as given apart
        /// from lowercasing, and decodes the content from base64 into bytes.
        /// </summary>
        private void CreateAssetFile(string systemId, string filename, string base64Data)
        {
            var directoryPath = Path.Combine(_fileHandler.GetApplicationDirectoryPath(), systemId);
            var assetFilePath = Path.Combine(directoryPath, filename.ToLowerInvariant());
            EnsurePathIsInsideDirectory(directoryPath, assetFilePath);

            if (_fileHandler.CheckIfDirectoryExists(directoryPath))
            {
                _fileHandler.DeleteFile(assetFilePath);
            }
            else
            {
                _fileHandler.CreateDirectory(directoryPath);
            }

            // Convert.FromBase64String throws FormatException on invalid input, and by this point
            // any earlier file of that name has already been deleted.
            var data = Convert.FromBase64String(base64Data);

            _fileHandler.SaveFileContent(assetFilePath, data);
        }

        /// <summary>
        /// Throws InvalidOperationException unless filePath, once resolved to a full path, lies
        /// inside directoryPath.
        /// </summary>
        private static void EnsurePathIsInsideDirectory(string directoryPath, string filePath)
        {
            // One trailing separator is forced so that a sibling folder sharing the prefix is
            // refused. With base /app/sys1/, the path /app/sys10/a.json fails, while
            // /app/sys1/a.json passes.
            var basePath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(filePath);

            // The comparison is ordinal and case-sensitive. A name whose .. segments resolve
            // outside the folder fails here, as does an absolute name, because Path.Combine then
            // returns that name in place of the folder.
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                throw new InvalidOperationException($"File path '{filePath}' is outside of the system directory.");
            }
        }

        /// <summary>
        /// Reads the InstanceGuid preference scoped to the system id. A missing or empty value
        /// throws, and DownloadWorkflow catches it, logs it at Error and returns false.
        /// </summary>
        private string GetOrganisationId(HostSystem system)
        {
            var organisationId = _preferencesWrapper.Get("InstanceGuid", string.Empty, system.Id);

            if (string.IsNullOrEmpty(organisationId))
            {
                throw (new InvalidOperationException("'OrganisationId' can not be null or empty."));
            }

            return organisationId;
        }

        /// <summary>
        /// Falls back to a fixed workflow id when the system's id is empty or whitespace. Only the
        /// download request and the log lines use this value.
        /// </summary>
        private string GetWorkflowId(HostSystem system)
        {
            if (!string.IsNullOrWhiteSpace(system.WorkflowId))
            {
                return system.WorkflowId;
            }

            return "MELMEMEX";
        }
    }
}
