/*
 * Resolves a display string through up to three lookups in order: a preferences override for the
 * full culture name, then one for its two-letter language, then the compiled resources. The first
 * non-empty value wins.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using Elnobex.Mobile.Core.Helpers;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Strings come from the app's resources, unless the workflow config overrides them in a
    /// "Resources.{culture}" or "Resources.{language}" section, e.g. "Resources.en".
    /// </summary>
    public class WorkflowResourceManager : IWorkflowResourceManager
    {
        private readonly ResourceManager _resourceManager;
        private readonly IPreferencesWrapper _preferencesWrapper;

        public WorkflowResourceManager(string resourceBaseName, Assembly resourceAssembly, IPreferencesWrapper preferencesWrapper)
        {
            _resourceManager = new ResourceManager(resourceBaseName, resourceAssembly);
            _preferencesWrapper = preferencesWrapper;
        }

        public string GetString(string name)
        {
            // The UI culture is read on each call, so a language change applies to the next
            // lookup.
            return GetString(name, CultureInfo.CurrentUICulture);
        }

        public string GetString(string name, CultureInfo culture)
        {
            // For en-GB the sections tried are Resources.en-GB, then Resources.en.
            var value = _preferencesWrapper.Get<string>(name, null, "Resources." + culture.Name);
            if (string.IsNullOrEmpty(value))
            {
                value = _preferencesWrapper.Get<string>(name, null, "Resources." + culture.TwoLetterISOLanguageName);
            }

            // An empty override counts as missing, so it cannot blank out a resource string.
            return string.IsNullOrEmpty(value) ? _resourceManager.GetString(name, culture) : value;
        }
    }
}
