/// <summary>
/// Contains version numbers for the compiler and each weaver that was
/// used to process this assembly. This can assist in debugging problems
/// caused by specific incompatibilities between weavers.
/// </summary>
internal class ProcessedByFody
{
    // The version of Fody that this assembly was processed with.
    internal const string FodyVersion = "3.0.3.0";
    
    // The version of RealmWeaver that processed this assembly.
    internal const string RealmWeaver = "3.2.0.0";
}
