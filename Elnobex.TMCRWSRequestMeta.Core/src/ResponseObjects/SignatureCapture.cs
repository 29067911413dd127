/*
 * When a signature is captured; Never is 0, so an unset value means no capture.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public enum SignatureCapture
    {
        Never = 0,
        Always = 1,
        IfHasActual = 2,
        IfAnyQtyAccepted = 3
    }
}
