/*
 * Plain type and value pair that lets a claim be stored with the token state.
 */
namespace Elnobex.Mobile.SSO.Model
{
    public class SsoClaim
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }
}
