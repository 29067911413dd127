/*
 * Holds the system settings deserialised from the settings JSON file.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public class SettingsFile
    {
        public SystemSettings System { get; set; }
    }
}
