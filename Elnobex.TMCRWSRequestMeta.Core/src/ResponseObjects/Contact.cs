/*
 * Site contact with a name, phone number and email address, as listed in Site.Contacts.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	[DebuggerNonUserCode]
	public class Contact
	{
		public string Name { get; set; }
		public string PhoneNumber { get; set; }
		public string EmailAddress { get; set; }
	}
}
