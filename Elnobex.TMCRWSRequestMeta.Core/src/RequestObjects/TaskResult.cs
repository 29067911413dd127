/*
 * Result of a task, covering the task and its location, optional journey and drop IDs, an order
 * reference, a position, a drop point, activity results, and a signatory with a drawn Signature.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class TaskResult
    {
        [JsonProperty("taskID")]
        public int TaskId { get; set; }
        public TaskLocation TaskLocation { get; set; }

        /// <summary>
        /// JourneyId and JourneyDropId are nullable and can both stay null, unlike the non-nullable
        /// TaskId, which reads 0 when unset.
        /// </summary>
        [JsonProperty("journeyID")]
        public int? JourneyId { get; set; }

        [JsonProperty("journeyDropID")]
        public int? JourneyDropId { get; set; }

        public string OrderRef { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        /// <summary>
        /// DropPointId is a string, although the other IDs in this class are integers.
        /// </summary>
        [JsonProperty("dropPointID")]
        public string DropPointId { get; set; }

        public string LocationName { get; set; }

        public IList<ActivityResult> ActivityResults { get; set; }

        public string Signatory { get; set; }

        /// <summary>
        /// This is the Signature class with strokes, not the string signature used in
        /// PodPocConsignment.
        /// </summary>
        public Signature Signature { get; set; }
    }
}
