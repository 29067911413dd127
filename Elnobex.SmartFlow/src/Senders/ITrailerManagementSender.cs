/*
 * Contract for dropping a trailer from a tractor and for picking one up, with optional journey
 * ids.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public interface ITrailerManagementSender
	{
		Task<bool> DropTrailerAsync(string trailerId, string tractorId, int? journeyId);
		Task<Resource> PickupTrailerAsync(string oldTrailerId, string newTrailerId, string tractorId, int? journeyId, int? journeyDropId);
	}
}
