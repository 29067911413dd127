/*
 * Plain holder for a username, password and PIN, with no validation of its own.
 */
namespace Elnobex.SmartFlow.Data
{
    public class LoginDetails
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Pin { get; set; }
    }
}
