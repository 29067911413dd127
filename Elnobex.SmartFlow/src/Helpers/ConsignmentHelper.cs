/*
 * Decides two rules for a consignment: the colour of its status icon and whether a signature must
 * be captured. The colour comes from app colour resources for the Refused, Complete and Partial
 * statuses and from fixed codes for every other status. The signature rule comes from the
 * consignment itself or, failing that, from per-system preferences looked up with the active host
 * system id.
 */
using Elnobex.Mobile.Core.Helpers;
using Elnobex.SmartFlow.Data.SmartFlow;
using System;
using System.Linq;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IConsignmentHelper
    {
        bool IsSignatureCaptureRequired(Consignment consignment);
        string GetSvgImageColourHexCodeBasedOnStatus(ISmartflowApp app, Consignment consignment);
    }

    public class ConsignmentHelper : IConsignmentHelper
    {
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;

        private const string OutstandingDeliveryConsignmentColor = "#CB42FF";
        private const string OutstandingCollectionConsignmentColor = "#F48500";

        private const string RefusedConsignmentColorResourceName = "ColourRed2";
        private const string PartialCompletedConsignmentColorResourceName = "ColourYellow";
        private const string CompletedConsignmentColorResourceName = "ColourGreen1";

        public ConsignmentHelper(IHostSystemProvider hostSystemProvider, IPreferencesWrapper preferencesWrapper)
        {
            _hostSystemProvider = hostSystemProvider;
            _preferencesWrapper = preferencesWrapper;
        }

        /// <summary>
        /// Falls back to an empty id when there is no provider or no active system, so the
        /// preference lookups still run.
        /// </summary>
        private string ActiveSystemId => _hostSystemProvider?.GetActiveSystem()?.Id ?? string.Empty;

        /// <summary>
        /// Refused, Complete and Partial map to named app colours converted to hex. Any other
        /// status falls through to the type check, where collections get one fixed code and every
        /// other type, delivery included, gets the other.
        /// </summary>
        public string GetSvgImageColourHexCodeBasedOnStatus(ISmartflowApp app, Consignment consignment)
        {
            switch (consignment.Status)
            {
                case ConsignmentStatus.Refused:
                    return app.GetColourResource(RefusedConsignmentColorResourceName).ToHex();
                case ConsignmentStatus.Complete:
                    return app.GetColourResource(CompletedConsignmentColorResourceName).ToHex();
                case ConsignmentStatus.Partial:
                    return app.GetColourResource(PartialCompletedConsignmentColorResourceName).ToHex();
            }

            if (consignment.Type == Data.Tmc.ConsignmentType.Collection)
            {
                return OutstandingCollectionConsignmentColor;
            }
            else
            {
                return OutstandingDeliveryConsignmentColor;
            }

        }

        public bool IsSignatureCaptureRequired(Consignment consignment)
        {
            SignatureCapture consignmentSignatureCapture;
            // A value set on the consignment wins over the preference for its type.
            if (consignment.SignatureCapture != null)
            {
                consignmentSignatureCapture = consignment.SignatureCapture.Value;
            }
            else
            {
                string consignmentSignatureCaptureSource;
                switch (consignment.Type)
                {
                    case Data.Tmc.ConsignmentType.Collection:
                        consignmentSignatureCaptureSource = _preferencesWrapper.Get<string>("Consignment.Collection.Proof.CaptureSignature", string.Empty, ActiveSystemId);
                        break;
                    case Data.Tmc.ConsignmentType.Delivery:
                        consignmentSignatureCaptureSource = _preferencesWrapper.Get<string>("Consignment.Delivery.Proof.CaptureSignature", string.Empty, ActiveSystemId);
                        break;
                    default:
                        consignmentSignatureCaptureSource = "Never";
                        break;
                }

                // Parsing ignores case, and a string that fails to parse falls back to Never.
                if (!Enum.TryParse(consignmentSignatureCaptureSource, true, out consignmentSignatureCapture))
                {
                    consignmentSignatureCapture = SignatureCapture.Never;
                }
            }

            switch (consignmentSignatureCapture)
            {
                case SignatureCapture.Never:
                    return false;
                case SignatureCapture.Always:
                    return true;
                case SignatureCapture.IfAnyQtyAccepted:
                    // Sums accepted quantities over all details, so details with 0 and 3 accepted
                    // give 3 and require a signature, while all zeros give false.
                    return consignment.Details.Sum(detail => detail.GetAcceptedQty) > 0;
                case SignatureCapture.IfHasActual:
                    return consignment.Details.Sum(detail => detail.ActualQty) > 0;
                // Any other rule value requires no signature.
                default:
                    return false;
            }
        }
    }
}
