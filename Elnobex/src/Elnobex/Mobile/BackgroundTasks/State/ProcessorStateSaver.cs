/*
 * Serializes a processor to JSON and stores it as the only state entity, replacing any earlier
 * one.
 */
using BackgroundTasks;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer.IoC;
using Newtonsoft.Json;

namespace Elnobex.Mobile.BackgroundTasks.State
{
    public class ProcessorStateSaver : IProcessorStateSaver
    {
        private readonly ICouchbaseDataService _dataService;

        public ProcessorStateSaver()
        {
            _dataService = ServiceLocator.Resolve<ICouchbaseDataService>();
        }

        public void SaveProcessorState(IBackgroundTaskProcessor processor)
        {
            var state = new BackgroundTaskProcessorState
            {
                Json = JsonConvert.SerializeObject((BackgroundTaskProcessor)processor, new ProcessorSerializerSettings())
            };

            // Purging first keeps at most one record, which the restorer's FirstOrDefault relies
            // on.
            _dataService.PurgeAll<BackgroundTaskProcessorState>();
            _dataService.Save(state);
        }
    }
}
