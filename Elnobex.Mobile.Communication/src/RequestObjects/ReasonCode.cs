/*
 * A reason code and a quantity, attached to a request item.
 */
namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class ReasonCode
    {
        public string Code { get; set; }
        public double Quantity { get; set; }
    }
}
