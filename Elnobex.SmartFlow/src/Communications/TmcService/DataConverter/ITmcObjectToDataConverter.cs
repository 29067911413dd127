/*
 * Converts a journey from the TMC response objects into the app's journey type; both are named
 * Journey, so each is fully qualified.
 */
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Communications.TmcService.DataConverter
{
    public interface ITmcObjectToDataConverter
    {
        Elnobex.SmartFlow.Data.SmartFlow.Journey ConvertJourney(TMCRWSRequestMeta.Core.ResponseObjects.Journey rwsJourney);
    }
}
