/*
 * Contract to save and restore state and to update the host system from a settings file.
 */
using System;

namespace Elnobex.SmartFlow.State
{
    public interface IStateManager
    {
        void SaveState();
        void RestoreState();
        bool UpdateHostSystemFromSettingsFileIfRequired(Action onUpdateComplete);
    }
}
