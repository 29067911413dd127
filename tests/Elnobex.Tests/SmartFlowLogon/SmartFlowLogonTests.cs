/*
 * Runs the SmartFlow phone through its other logon types and log offs, each on the provisioned
 * system that offers it, and checks the order of the screen text. Lines puts the provisioning
 * lines in front of a test's own lines. Where a test calls Run twice, the second Run goes on from
 * the state the first left, which the haulier PIN and log off tests rely on.
 */
using System.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowLogon
{
    /// <summary>
    /// SmartFlow's other logons, the vehicle set-up and the log offs, run from its MainActivity on
    /// the phone against stubs/Servers, on the systems of stubs/Servers/data that give each logon
    /// type: HAULIER24 (haulier PIN and route id), USER24 (TMC user name, inactivity after a minute)
    /// and CARD24 (driver card on the Calvarex vehicle unit, end-of-shift task).
    /// </summary>
    public class SmartFlowLogonTests : SmartFlowStart.SmartFlowPhone
    {
        /// <summary>
        /// Device name for the tests on the vehicle unit, where card lines simulate driver cards.
        /// </summary>
        private const string VehicleUnit = "Calvarex VU1000";
        /// <summary>
        /// The 16-character card reading; the driver id shown from it is the 14 characters starting
        /// at DB, "DB000000012345".
        /// </summary>
        private const string Card = "DB00000001234500";

        private static string[] Lines(string code, params string[] lines) => Provision(code).Concat(lines).ToArray();

        [Fact]
        public void HaulierPin_IsKeptOverARestart_ThenARouteIdLogsOnToItsJourney()
        {
            // PIN 1234 is refused as an unknown haulier, then 9090 is accepted.
            var haulier = Run(Lines("HAULIER24", "type Haulier pin 1234", "tap OK", "type Haulier pin 9090"));
            // Runs again from the kept haulier logon: route R999 finds no journey, and R100
            // reaches its site list.
            var screens = Run("type Route id R999", "tap Continue", "tap OK", "type Route id R100", "tap Continue");

            After(After(haulier, "Haulier does not exist (4063)"), "=== Journey logon ===");
            // The restarted app opens at journey logon, not at the haulier PIN.
            Assert.StartsWith("=== Journey logon ===", After(screens, "==="));
            After(After(screens, "No journey exist (4022)"), "=== Site list ===");
        }

        [Fact]
        public void Username_EmptyFieldsAndAWrongPasswordAreRefused_ThenTheDriverGoesOnShiftAndLogsOff()
        {
            // Tries logon with empty fields, then a wrong password, then the right one, and
            // finally logs off with Yes.
            var screens = Run(Lines("USER24", "tap Logon", "tap OK", "type Username D1001", "type Password wrong", "tap Logon", "tap OK",
                "type Password lorry", "tap Logon", "tap Logoff", "tap Yes"));

            var onShift = After(After(After(screens, "The username or password is incorrect or blank."), "User does not match (4021)"), "=== On shift menu ===");
            // After logging off, the username field is shown empty.
            After(After(onShift, "Are you sure you want to log off?"), "[Username: ]");
        }

        [Fact]
        public void DriverCard_TheCardInTheVehicleUnitLogsOnAndAsksForTheVehicle()
        {
            Device = VehicleUnit;

            // A card in slot 1 fills the driver id, and "card 1" with no reading empties it. A
            // card in slot 2 is followed by Logon with tacho.
            var screens = Run(Lines("CARD24", "card 1 " + Card, "card 1", "card 2 " + Card, "tap Logon with tacho"));

            var removed = After(After(screens, "[Driver id: DB000000012345]"), "[Driver id: ]");
            // Logon with tacho must pass through Messaging Service before the vehicle page.
            After(After(After(removed, "(Logon with tacho)"), "Messaging Service"), "=== Vehicle ===");
        }

        [Fact]
        public void ConfigureVehicle_AnUnknownIdIsRefusedAndATractorsProfileIsShownAndKeptForTheLogon()
        {
            Device = VehicleUnit;

            // XX9 is refused; TR20's profile is shown and confirmed before driver 6001 logs on.
            var screens = Run(Lines("CARD24", "tap Menu", "tap Configure vehicle", "type Vehicle id XX9", "tap Find vehicle", "tap OK",
                "type Vehicle id TR20", "tap Find vehicle", "tap Confirm vehicle", "type Driver id 6001", "tap Logon"));

            var logon = After(After(After(After(screens, "Vehicle XX9 does not exist."), "Artic 44t"), "4.2m"), "[Driver id: 6001]");
            // The confirmed vehicle is kept, so the vehicle page does not follow the on-shift
            // menu.
            Assert.DoesNotContain("=== Vehicle ===", After(logon, "=== On shift menu ==="));
        }

        [Fact]
        public void Logoff_TheEndOfShiftTaskComesFirst_ThenTheCardIsLoggedOffAndTheLogonStartsAgain()
        {
            Device = VehicleUnit;
            // The first Run logs on by card and confirms vehicle TR20; the second Run logs off.
            Run(Lines("CARD24", "card 1 " + Card, "tap Logon with tacho", "type Vehicle id TR20", "tap Find vehicle", "tap Confirm vehicle"));

            var screens = Run("tap Logoff", "tap Confirm", "tap Yes");

            // The DigiCard removal task comes before the log off page, which then asks for a
            // driver id.
            var logOff = After(After(screens, "=== DigiCard Removal ==="), "=== Driver log off ===");
            After(logOff, "Enter driver id");
        }

        [Fact]
        public void Inactivity_AnIdleDriverOnNoJourneyGoesBackToTheOnShiftMenu()
        {
            // USER24 times out after a minute idle. Waiting 65 seconds on journey logon with no
            // journey returns to the on-shift menu.
            var screens = Run(Lines("USER24", "type Username D1001", "type Password lorry", "tap Logon", "tap Journey execution", "wait 65"));

            After(After(After(screens, "=== On shift menu ==="), "=== Journey logon ==="), "=== On shift menu ===");
        }
    }
}
