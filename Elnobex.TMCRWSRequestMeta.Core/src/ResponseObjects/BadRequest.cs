/*
 * Error body carrying a numeric code and a message for a rejected request.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class BadRequest
	{
		public int Code { get; set; }
		public string Message { get; set; }
	}
}
