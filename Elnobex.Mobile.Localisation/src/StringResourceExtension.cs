/*
 * A XAML markup extension that turns Text into a localised string. ProvideValue finds the resource
 * type registered under ResourceKey in a static table, builds a ResourceManager for that type, and
 * reads Text as a resource name in the culture that ILocalise reports. Types must be registered
 * before the XAML is evaluated, or ProvideValue throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Elnobex.Mobile.Localisation
{
    [ContentProperty("Text")]
    public class StringResourceExtension : IMarkupExtension
    {
        /// <summary>
        /// Shared by every instance; RegisterResource fills it, ProvideValue reads it, and entries
        /// stay until ClearResources.
        /// </summary>
        private static Dictionary<string, Type> resourceTypes = new Dictionary<string, Type>();

        private readonly ILocalise localise;

        public StringResourceExtension()
        {
            this.ResourceKey = string.Empty;
            this.localise = DependencyService.Get<ILocalise>();
            if (this.localise == null)
            {
                throw new InvalidOperationException(
                    "ILocalise dependency not found. Make sure your platform specific project references the appropriate Localisation library.");
            }
        }

        /// <summary>
        /// Lets a caller supply the culture source instead of resolving it through
        /// DependencyService.
        /// </summary>
        public StringResourceExtension(ILocalise localise)
        {
            this.ResourceKey = string.Empty;
            this.localise = localise;
        }

        public string Text { get; set; }

        public string ResourceKey { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (!resourceTypes.ContainsKey(ResourceKey))
            {
                throw new InvalidOperationException($"String Resource key not found - {ResourceKey}");
            }
            
            Type resourceType = resourceTypes[ResourceKey];
            CultureInfo currentCultureInfo = localise.GetCurrentCultureInfo();
            ResourceManager resourceManager = new ResourceManager(resourceType);
            string resourceValue = resourceManager.GetString(this.Text, currentCultureInfo);

            // A missing or empty resource falls back to the raw Text: Text "Save" with no matching
            // entry returns "Save".
            if (string.IsNullOrEmpty(resourceValue))
            {
                resourceValue = this.Text;
            }

            return resourceValue;
        }

        internal static void RegisterResource(string key, Type resourceType)
        {
            var hasKeyAlready = resourceTypes.ContainsKey(key);
            // Registering the same type under a key again does nothing; a different type under an
            // existing key throws.
            if (hasKeyAlready && resourceTypes[key] != resourceType)
            {
                throw new ArgumentException($"Resource Key {key} Already Exists");                
            }

            if (hasKeyAlready)
            {
                return;
            }
            
            resourceTypes.Add(key, resourceType);
        }

        internal static void ClearResources()
        {
            resourceTypes.Clear();
        }
    }
}
