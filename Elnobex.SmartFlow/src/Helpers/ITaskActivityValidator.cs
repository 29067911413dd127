using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ITaskActivityValidator
    {
        /// <summary>
        /// Gives the text to show the driver when the activity result is not yet complete, or
        /// null when it is.
        /// </summary>
        string Validate(ActivityDefinition activity, ActivityResultContainer result);
    }
}
