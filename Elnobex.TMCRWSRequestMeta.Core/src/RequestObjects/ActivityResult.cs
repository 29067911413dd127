/*
 * Answer to one activity, sent in request bodies. Unanswered nullable fields are serialized as
 * JSON null.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class ActivityResult
	{
		/// <summary>
		/// This is written as "activityID" and not the camel-cased "activityId".
		/// </summary>
		[JsonProperty("activityID")]
		public int ActivityId { get; set; }

		public string Text { get; set; }

		public decimal? Number { get; set; }

		public bool? YesNo { get; set; }

		public string Image { get; set; }

		public bool? Passed { get; set; }

		public Clause Clause { get; set; }
	}
}
