/*
 * Holds one Id string with no JsonProperty attribute, unlike Tractor, which uses the key ID.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class VehicleDevice
    {
        public string Id { get; set; }
    }
}
