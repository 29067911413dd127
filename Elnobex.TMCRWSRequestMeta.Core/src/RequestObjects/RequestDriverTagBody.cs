/*
 * Request body asking for a driver tag, identified by route id and haulier id.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class RequestDriverTagBody
	{
	    public string RouteId { get; set; }
		public string HaulierId { get; set; }
	}
}
