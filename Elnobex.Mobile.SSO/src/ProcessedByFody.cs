/*
 * Internal class holding two string constants with version values.
 */
using System.Diagnostics.CodeAnalysis;

internal class ProcessedByFody
{
    internal const string FodyVersion = "3.0.3.0";
    internal const string RealmWeaver = "3.2.0.0";
}
