/*
 * How a task must be completed, stored as a byte with explicit values 0 to 4.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public enum CompletionType : byte
    {
        NotRequired = 0,
        MandatoryToComplete = 1,
        Optional = 2,
        MandatoryToPass = 3,
        SpecifiedInInterface = 4
    }
}
