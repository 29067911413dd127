/*
 * The code that the provisioning PUT request returns.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class ProvisioningCode
    {
        public string Code { get; set; }
    }
}
