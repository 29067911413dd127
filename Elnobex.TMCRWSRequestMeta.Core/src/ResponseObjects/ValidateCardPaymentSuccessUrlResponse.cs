/*
 * Response saying whether a card payment success URL is valid.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
	public class ValidateCardPaymentSuccessUrlResponse
	{
		public bool IsValid { get; set; }
	}
}
