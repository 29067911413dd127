/*
 * A reason code and a quantity recorded against a response item.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class ItemReasonCode
    {
        public string Code { get; set; }
        public double Quantity { get; set; }
    }
}
