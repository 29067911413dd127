using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// Configures the API for sending signatures. Official values are
    /// 0 Never, 1 Always, 2 ‘IfHasAValueIsNotNull’, 3 ‘IfAtLeastOneQuantityAccepted’
    /// </summary>
    public enum SignatureCapture
    {
        /// <summary>
        /// IfHasActual and IfAnyQtyAccepted correspond to official values 2 and 3 in the summary.
        /// </summary>
        Never = 0,
        Always = 1,
        IfHasActual = 2,
        IfAnyQtyAccepted = 3
    }
}
