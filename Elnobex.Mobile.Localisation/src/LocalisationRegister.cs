/*
 * Forwards every call to StringResourceExtension's static key-to-type table, so all instances read
 * and change one shared table.
 */
namespace Elnobex.Mobile.Localisation
{
    public class LocalisationRegister : ILocalisationRegister
    {
        public void RegisterResource(System.Type resourceType)
        {
            // string.Empty matches the default ResourceKey of each StringResourceExtension.
            StringResourceExtension.RegisterResource(string.Empty, resourceType);
        }

        public void RegisterResource(string key, System.Type resourceType)
        {
            StringResourceExtension.RegisterResource(key, resourceType);
        }

        public void ClearResources()
        {
            StringResourceExtension.ClearResources();
        }
    }
}
