/*
 * Looks up resource strings by name, either by default or for a given culture.
 */
using System.Globalization;

namespace Elnobex.Mobile.Workflow
{
    public interface IWorkflowResourceManager
    {
        string GetString(string name);
        string GetString(string name, CultureInfo culture);
    }
}
