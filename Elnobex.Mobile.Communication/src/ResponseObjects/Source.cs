/*
 * Origin of a consignment, given only by an id.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Source
    {
        public string Id { get; set; }
    }
}
