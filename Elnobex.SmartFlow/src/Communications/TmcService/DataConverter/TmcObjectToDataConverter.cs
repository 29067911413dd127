using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.SmartFlow.Communications.TmcService.DataConverter
{
    /// <summary>
    /// Converts TMC Response Objects to SmartFlow Data objects
    /// </summary>
    public class TmcObjectToDataConverter : ITmcObjectToDataConverter
    {
        /// <summary>
        /// Converts the RWS Journey to SmartFlow Journey data object
        /// </summary>
        /// <param name="rwsJourney">The TMC Journey</param>
        /// <returns>The Smart Flow Data Journey Object</returns>
        public SmartFlow.Data.SmartFlow.Journey ConvertJourney(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.Journey rwsJourney)
        {
            // All field mapping happens in the Journey constructor; this converter only exists as
            // an injectable seam.
            return new SmartFlow.Data.SmartFlow.Journey(rwsJourney);
        }
    }
}
