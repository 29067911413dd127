/*
 * Clause details used by activity results and trailer seal clause bodies. Every field is an
 * optional string.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class Clause
	{
		public string Code { get; set; }
		public string SubCode { get; set; }
		public string Comments { get; set; }
		public string Image { get; set; }
	}
}
