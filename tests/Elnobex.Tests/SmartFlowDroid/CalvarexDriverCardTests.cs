/*
 * Feeds simulated driver card readings into the Calvarex vehicle platform and checks the card
 * passed to the change callback, which must fire once with the same slot. The 22-character reading
 * "0012DB12345678901234XY" gives "DB123456789012", the 14 characters starting at its DB. A
 * 15-character reading starting with DB, one with no DB and one with DB near its end all give an
 * empty id.
 */
using System.Collections.Generic;
using Elnobex.SmartFlow.Droid.VehiclePlatform.Calvarex;
using Elnobex.SmartFlow.VehiclePlatform;
using Xunit;

namespace Elnobex.Tests.SmartFlowDroid
{
    public class CalvarexDriverCardTests
    {
        [Theory]
        [InlineData(2, "0012DB12345678901234XY", "DB123456789012")]
        [InlineData(1, "DB1234567890123", "")]
        [InlineData(1, "00123456789012345678", "")]
        [InlineData(1, "0012345678901234DB12", "")]
        public void TheCardNumberIsTheFourteenCharactersFromDbOfALongerReading(int slot, string reading, string cardId)
        {
            var cards = new List<DriverCard>();
            var platform = new CalvarexVehiclePlatform();
            // RegisterForDriverCardChanges is set so card changes reach the callback, which
            // appends each reported card to cards.
            platform.Init(new VehiclePlatformOptions { RegisterForDriverCardChanges = true },
                new VehiclePlatformCallbacks { OnDriverCardChanged = cards.Add });

            platform.SimulateDriverCard(new DriverCard { Slot = slot, CardId = reading });

            var card = Assert.Single(cards);
            Assert.Equal(slot, card.Slot);
            Assert.Equal(cardId, card.CardId);
        }
    }
}
