/*
 * Vehicle platform settings: a connection check interval held as text and a driver card
 * registration flag.
 */
namespace Elnobex.SmartFlow.VehiclePlatform
{
    public class VehiclePlatformOptions
    {
        public string ConnectionCheckIntervalsSeconds { get; set; }

        public bool RegisterForDriverCardChanges { get; set; }
    }
}
