/*
 * Loads the first stored processor state and deserializes its JSON into a BackgroundTaskProcessor,
 * using the shared serializer settings. It returns null both when nothing is stored and when
 * deserialization throws. In the second case it logs the exception first.
 */
using BackgroundTasks;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Newtonsoft.Json;
using System.Linq;

namespace Elnobex.Mobile.BackgroundTasks.State
{
    public class ProcessorStateRestorer : IProcessorStateRestorer
    {
        private readonly ILogger _logger;
        private readonly ICouchbaseDataService _dataService;

        public ProcessorStateRestorer()
        {
            _logger = ServiceLocator.Resolve<ILogger>();
            _dataService = ServiceLocator.Resolve<ICouchbaseDataService>();
        }

        public IBackgroundTaskProcessor RestoreProcessor()
        {
            _logger.LogMessage(LogLevel.Debug, "RestoreProcessor");

            BackgroundTaskProcessor processor = null;
            // This read sits outside the try, so a data-service failure reaches the caller instead
            // of yielding null.
            var state = _dataService.GetAll<BackgroundTaskProcessorState>().FirstOrDefault();

            try
            {
                if (state != null)
                    processor = JsonConvert.DeserializeObject<BackgroundTaskProcessor>(state.Json, new ProcessorSerializerSettings());

                return processor;
            }
            catch (System.Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
                return null;
            }
        }
    }
}
