/*
 * Destination contact: a full name and a phone list that the constructor starts as empty.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Contact
    {
        public Contact()
        {
            Phone = new List<Phone>();
        }
        public string FullName { get; set; }
        public List<Phone> Phone { get; set; }
    }
}
