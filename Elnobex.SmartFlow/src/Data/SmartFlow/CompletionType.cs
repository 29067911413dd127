using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// Stored as a byte.
    /// </summary>
    public enum CompletionType : byte
    {
        /// <summary>
        /// Things that do not get Completed            
        /// </summary>
        NotRequired = 0,
        /// <summary>
        /// Things that are Fail or Pass, a Clause and have CompletionType of Mandatory get set to this
        /// </summary>
        MandatoryToComplete = 1,
        /// <summary>
        /// The user may skip an Optional item.
        /// </summary>
        Optional = 2,
        /// <summary>
        /// The item has to be completed and pass, not only be completed.
        /// </summary>
        MandatoryToPass = 3,
        /// <summary>
        /// The required level is set by the interface rather than by this enum.
        /// </summary>
        SpecifiedInInterface = 4
    }
}
