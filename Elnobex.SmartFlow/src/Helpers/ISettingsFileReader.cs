/*
 * Declares reading the settings file, plus a subcontractor flag that callers can query.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public interface ISettingsFileReader
    {
        bool IsSubContractor { get; }
        SettingsFile ReadSettingsFile();
    }
}
