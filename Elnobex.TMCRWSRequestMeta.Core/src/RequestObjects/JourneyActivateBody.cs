/*
 * Internal request body that pairs a device and a vehicle to activate a journey.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
	internal class JourneyActivateBody
	{
		public JourneyActivateDevice Device { get; set; }

		public JourneyActivateVehicle Vehicle { get; set; }
	}
}
