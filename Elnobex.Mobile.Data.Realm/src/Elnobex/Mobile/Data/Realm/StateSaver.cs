/*
 * Stores the app's current state object in place of whatever was stored for the state type; a null
 * state leaves the stored state unchanged.
 */
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.Data.Realm
{
    public class StateSaver
    {
        private readonly IPersistableApp _app;
        private readonly IDataService _dataService;
        private readonly ILogger _logger;

        public StateSaver(IPersistableApp app, IDataService dataService, ILogger logger)
        {
            _app = app;
            _dataService = dataService;
            _logger = logger;
        }

        public void SaveState()
        {
            _logger.LogMessage(LogLevel.Debug,nameof(SaveState) + $"()");
            
            var state = _app.GetState();

            if (state == null)
                return;

            // Deleting before saving keeps a single stored state object. The delete and the save
            // run as two separate write transactions.
            _dataService.DeleteAll(_app.GetStateType());
            _dataService.Save(state);
        }
    }
}
