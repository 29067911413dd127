/*
 * A description and price pair, listed in the receipt's payment headers.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class HeaderLine
    {
        public string Description { get; set; }
        public decimal Price { get; set; }
    }
}
