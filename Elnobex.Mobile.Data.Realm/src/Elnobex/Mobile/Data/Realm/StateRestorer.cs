/*
 * Asks the app which Realm class holds its state, reads the first stored object of that class, and
 * hands it to the app. If nothing is stored, or the app returns false or throws while restoring,
 * the app is sent to its default page instead. A null state type is logged and thrown as
 * InvalidOperationException before any data is read.
 */
using System;
using System.Linq;
using Elnobex.Mobile.Logging;
using Realms;

namespace Elnobex.Mobile.Data.Realm
{
    public class StateRestorer
    {
        private readonly IPersistableApp _app;
        private readonly IDataService _dataService;
        private readonly ILogger _logger;

        public StateRestorer(IPersistableApp app, IDataService dataService, ILogger logger)
        {
            _app = app;
            _dataService = dataService;
            _logger = logger;
        }

        public void RestoreState()
        {
            _logger.LogMessage(LogLevel.Debug,nameof(RestoreState) + $"()");
            
            bool stateRestored = false;

            var stateType = GetStateType();

            // Only the first object is used; StateSaver keeps at most one by deleting before it
            // saves.
            var state = _dataService.GetAll(stateType).FirstOrDefault();

            if (state != null)
            {
                stateRestored = TryToRestoreState(state);
                _logger.LogMessage(LogLevel.Debug,nameof(RestoreState) + $"() - state restored = {stateRestored}");
            }

            if (!stateRestored)
                _app.SetDefaultPage();
        }

        private bool TryToRestoreState(RealmObject state)
        {
            bool stateRestored = false;

            // Exceptions from the app are logged and count as a failed restore, so they never
            // reach the caller.
            try
            {
                stateRestored = _app.RestoreState(state);
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }

            return stateRestored;
        }

        private Type GetStateType()
        {
            var type = _app.GetStateType();

            if (type == null)
            {
                InvalidOperationException e = new InvalidOperationException("State Type was null.");
                _logger.LogException(LogLevel.Error, e);
                throw e;
            }
            return type;
        }
    }
}
