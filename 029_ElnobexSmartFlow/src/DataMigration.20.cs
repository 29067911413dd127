namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
    }
}
