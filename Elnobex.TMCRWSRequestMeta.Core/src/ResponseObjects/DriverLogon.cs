/*
 * Driver returned by logon, with id, full name, card id and a numeric role.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class DriverLogon
	{
		public string Id { get; set; }
		public string FullName { get; set; }
		public string CardId { get; set; }
		public int DriverRole { get; set; }
	}
}
