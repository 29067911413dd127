/*
 * Request body listing the images for one consignment at a journey drop.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class ConsignmentImages
	{
		public int JourneyId { get; set; }
		public int JourneyDropId { get; set; }
		public string OrderRef { get; set; }
		public List<string> Images { get; set; }

		/// <summary>
		/// This keeps the capitals in "TriggerPODPOCExport", which the camel-case resolver would
		/// otherwise write as "triggerPodPocExport".
		/// </summary>
		[JsonProperty("TriggerPODPOCExport")]
		public bool? TriggerPodPocExport { get; set; }
	}
}
