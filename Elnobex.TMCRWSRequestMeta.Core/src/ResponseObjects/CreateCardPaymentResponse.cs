/*
 * Response to a card payment request, giving a payment reference id and a payment URL.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class CreateCardPaymentResponse
	{
		public string PaymentReferenceId { get; set; }

		public string PaymentUrl { get; set; }
	}
}
