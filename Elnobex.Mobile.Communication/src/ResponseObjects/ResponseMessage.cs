/*
 * Message text returned by the consignment update and complete calls.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class ResponseMessage
    {
        public string Message { get; set; }
    }
}
