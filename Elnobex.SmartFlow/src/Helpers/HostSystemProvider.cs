/*
 * Finds the active host system among stored HostSystem documents and exposes its id and service
 * connection. Failures are logged and become a null system, an empty id or the default connection.
 */
using System;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;

namespace Elnobex.SmartFlow.Helpers
{
    public class HostSystemProvider : IHostSystemProvider
    {
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly ILogger _logger;

        public HostSystemProvider(ICouchbaseDataService couchbaseDataService, ILogger logger)
        {
            _couchbaseDataService = couchbaseDataService;
            _logger = logger;
        }

        public HostSystem GetActiveSystem()
        {
            try
            {
                var systems = _couchbaseDataService.GetAll<HostSystem>().ToList();

                if (systems.Count > 0)
                {
                    // If systems exist but none is active, First throws; the catch logs it and
                    // null is returned.
                    return systems.First(x => x.IsActive);
                }

                _logger.LogMessage(LogLevel.Debug, "GetActiveSystem() no active systems found");
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }

            return null;
        }

        /// <summary>
        /// Empty string rather than null when no active system is found.
        /// </summary>
        public string ActiveSystemId => GetActiveSystem()?.Id ?? string.Empty;

        public ServiceConnection ActiveServiceConnection
        {
            get
            {
                ServiceConnection result = null;

                var systemId = ActiveSystemId;
                if (!string.IsNullOrWhiteSpace(systemId))
                {
                    result = _couchbaseDataService.Get<ServiceConnection>(EntityBase<ServiceConnection>.KeyForId(systemId));
                }

                // Falls back to the default connection when there is no active id or no stored
                // connection under that key.
                return result ?? ServiceConnection.DefaultServiceConnection;
            }
        }
    }
}
