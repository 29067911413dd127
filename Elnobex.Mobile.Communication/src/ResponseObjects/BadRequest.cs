/*
 * Error type for every request meta here, with a numeric code and a message.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class BadRequest
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
