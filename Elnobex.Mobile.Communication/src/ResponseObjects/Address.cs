/*
 * Postal address of a consignment destination as the API returns it: three free lines plus county,
 * post code and country.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Address
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string County { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }
}
