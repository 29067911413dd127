/*
 * Builds the application's resource dictionary from the default theme, optionally merged with a
 * per-system XAML override, and assigns it to the running Xamarin.Forms application. The
 * override's file name and assembly come from per-system preferences. Its XAML is read from the
 * system's folder under the application directory first and from an embedded resource second. Read
 * and parse failures are logged by LoadThemeForSystem rather than thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.UI;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Ui.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Helpers
{
    [ExcludeFromCodeCoverage]
    public class WorkflowThemeLoader : IWorkflowThemeLoader
    {
        private readonly ILogger _logger;
        private readonly IFileHandler _fileHandler;
        private readonly IPreferencesWrapper _preferencesWrapper;

        /// <summary>
        /// ILogger is resolved from the service locator here instead of being injected, so it must
        /// be registered before construction.
        /// </summary>
        public WorkflowThemeLoader(IFileHandler fileHandler, IPreferencesWrapper preferencesWrapper)
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _fileHandler = fileHandler;
            _preferencesWrapper = preferencesWrapper;
        }

        /// <summary>
        /// Any failure, including a missing override, is only logged. Xamarin.Forms.Application.Current.Resources
        /// is then left as it was, not reset to the default theme.
        /// </summary>
        public void LoadThemeForSystem(string systemId)
        {
            try
            {
                //Always load default theme first
                var theme = new DefaultTheme();

                // Without an override name, the plain default theme is applied.
                var themeAssetFileName = _preferencesWrapper.Get("Workflow.ThemeOverridesAssetFileName", string.Empty, systemId);
                if (!string.IsNullOrWhiteSpace(themeAssetFileName))
                {
                    var themeAssemblyName = _preferencesWrapper.Get("Workflow.ThemeOverridesAssetFileAssemblyName", string.Empty, systemId);
                    // A blank assembly name selects the assembly containing this class.
                    // Assembly.Load throws for a name it cannot load, and that exception lands in
                    // the catch below.
                    var themeAssembly = string.IsNullOrWhiteSpace(themeAssemblyName) ? GetType().Assembly : Assembly.Load(themeAssemblyName);

                    // The file on disk takes precedence over the embedded resource. An existing
                    // but empty file yields an empty string, not null, so the resource is never
                    // tried and the check below throws.
                    var themeOverrideXaml = ReadFromFileIfExists(systemId, themeAssetFileName, Encoding.UTF8) ??
                                        ReadFromEmbeddedResourceIfExists(themeAssetFileName, themeAssembly, Encoding.UTF8);

                    if (!string.IsNullOrWhiteSpace(themeOverrideXaml))
                    {
                        var themeOverridesDictionary = new ResourceDictionary().LoadFromXaml<ResourceDictionary>(themeOverrideXaml);
                        // Overrides merge into a freshly built default theme, so each call starts
                        // from the defaults, not from the theme applied last time.
                        theme.MergeDictionary(themeOverridesDictionary, true);
                    }
                    else
                    {
                        throw new FileNotFoundException($"Theme overrides {themeAssetFileName} was not found.");
                    }
                }

                // Reached only when no override is configured, or when the override merged without
                // error.
                Xamarin.Forms.Application.Current.Resources = theme;
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }
        }

        private string ReadFromEmbeddedResourceIfExists(string filename, Assembly assembly, Encoding encoding)
        {
            string result = null;
            // Uses the first manifest resource name that ends with the file name, ignoring case;
            // for example, theme.xaml matches App.Themes.Theme.xaml. Returns null when nothing
            // matches.
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(filename, StringComparison.InvariantCultureIgnoreCase));
            if (resource != null)
            {
                using (var stream = new StreamReader(assembly.GetManifestResourceStream(resource), encoding))
                {
                    result = stream.ReadToEnd();
                }
            }

            return result;
        }

        private string ReadFromFileIfExists(string path, string filename, Encoding encoding)
        {
            string result = null;
            // The name is lowercased the same way CreateAssetFile stores assets, so an asset that
            // WorkflowDownloader wrote under the same system id is found here.
            var themePath = Path.Combine(_fileHandler.GetApplicationDirectoryPath(), path, filename.ToLowerInvariant());

            if (_fileHandler.CheckIfFileExists(themePath))
            {
                using (StreamReader stream = new StreamReader(_fileHandler.GetFileStream(themePath), encoding))
                {
                    result = stream.ReadToEnd();
                }
            }

            return result;
        }
    }
}
