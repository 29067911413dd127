/*
 * Weighbridge ticket number with nullable gross, tare and net weights in kilograms. The net weight
 * is stored as given, not computed from the other two.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class WeighBridge
    {
        public string TicketNumber { get; set; }

        public int? GrossWeightKgs { get; set; }

        public int? TareWeightKgs { get; set; }

        public int? NetWeightKgs { get; set; }
    }
}
