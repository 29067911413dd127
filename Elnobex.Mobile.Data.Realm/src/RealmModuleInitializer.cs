/*
 * Adds RealmString to Realm's default schema types so that it is part of the schema of Realms that
 * are opened.
 */
using Realms.Schema;

internal class RealmModuleInitializer
{
    public static void Initialize()
    {
        RealmSchema.AddDefaultTypes(new[]
        {
            typeof(Elnobex.Mobile.Data.Realm.RealmString)
        });
    }
}
