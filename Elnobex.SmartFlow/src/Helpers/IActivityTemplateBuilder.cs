/*
 * Adds view definitions for an activity's entry method to a stack layout, bound at the given
 * result path.
 */
using Elnobex.Mobile.Core.Templates;
using Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IActivityTemplateBuilder
    {
        void AddEntryMethodViewDefinitions(ActivityDefinition activity, StackLayoutDefinition stackLayoutDefinition, string activityResultBindingPath);
    }
}
