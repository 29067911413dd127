using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// Makes one host system the active one and hands it to the host system handler, which resets
    /// the app for it and starts its workflow.
    /// </summary>
    public class HostSystemActivator
    {
        private readonly ICouchbaseDataService _couchbaseDataService;

        public HostSystemActivator(ICouchbaseDataService couchbaseDataService)
        {
            _couchbaseDataService = couchbaseDataService;
        }

        public void SetActiveSystem(HostSystem system)
        {
            // Only one system is active at a time.
            foreach (var otherSystem in _couchbaseDataService.GetAll<HostSystem>().Where(x => x.IsActive && x.Id != system.Id).ToList())
            {
                otherSystem.IsActive = false;
                _couchbaseDataService.Save(otherSystem);
            }

            system.IsActive = true;
            _couchbaseDataService.Save(system);

            IoC.ServiceLocator.Resolve<IHostSystemHandler>().HandleUpdatedSystem(system);
        }
    }
}
