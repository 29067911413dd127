/*
 * Request body that starts a card payment for a journey drop. The ids are strings and the amount
 * is a decimal.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	public class CreateCardPaymentRequestBody
	{
		public string RouteId { get; set; }

		public string JourneyId { get; set; }

		public string JourneyDropId { get; set; }

		public string CurrencyCode { get; set; }

		public decimal AmountToPay { get; set; }

		/// <summary>
		/// Null by default, and serialized as JSON null unless a token id is set.
		/// </summary>
		public int? PaymentCardTokenId { get; set; } = null;
	}
}
