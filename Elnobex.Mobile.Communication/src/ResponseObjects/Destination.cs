/*
 * Where a consignment goes, given by an id, an address and a contact.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Destination
    {
        public string Id { get; set; }
        public Address Address { get; set; }
        public Contact Contact { get; set; }
    }
}
