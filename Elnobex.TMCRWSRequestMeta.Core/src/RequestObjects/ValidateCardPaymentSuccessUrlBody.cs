/*
 * Carries a single Url string; this class performs no validation.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class ValidateCardPaymentSuccessUrlBody
    {
        public string Url { get; set; }
    }
}
