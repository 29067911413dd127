/*
 * Converts TMC response objects into the app's Tmc data types through six Map overloads, one for
 * each of vehicle profile, task definition, task location, activity definition, fail or pass, and
 * clause code. Each source type is fully qualified because both sides use the same simple type
 * names.
 */
using Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface ITmcDataMapper
    {
        VehicleProfile Map(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.VehicleProfile profile);

        TaskDefinition Map(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TaskDefinition taskDefinition);

        TaskLocation Map(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.TaskLocation taskLocation);

        ActivityDefinition Map(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.ActivityDefinition activityDefinition);

        FailOrPass Map(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.FailOrPass failOrPass);

        ClauseCode Map(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.ClauseCode clauseCode);
    }
}
