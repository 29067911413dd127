/*
 * Sets the journey's IsActive flag in memory before awaiting the TMC activation call, which gets
 * the journey id, the device id and the current UTC time, so the flag stays set even if the send
 * throws.
 */
using System;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Senders
{
    public class ActivateJourneySender : BaseSender
    {

        public async Task SendActivateJourney(Journey journey)
        {
            journey.IsActive = true;

            string deviceId = DeviceInfo.DeviceId();

            await TmcClient.SendJourneyActivation(journey.JourneyId.ToString(),
                                                  deviceId,
                                                  DateTime.UtcNow);
        }
    }
}
