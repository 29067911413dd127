/*
 * Base URL and auth token for calling the TMC API.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class TmcApiConfig
    {
        public string TmcBaseUrl { get; set; }
        public string AuthToken { get; set; }
    }
}
