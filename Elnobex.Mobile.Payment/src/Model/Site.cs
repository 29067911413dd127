/*
 * Name and postal address of a site, held on PaymentModel, with each part of the address as a
 * separate string.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class Site
    {
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
    }
}
