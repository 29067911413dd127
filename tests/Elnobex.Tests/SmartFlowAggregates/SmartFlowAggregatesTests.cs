using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowAggregates
{
    /// <summary>
    /// SmartFlow's tasks and the aggregates workflow, run from its MainActivity on a scanning handset
    /// against stubs/Servers, on BULK24 (workflow id aggregates): the cement loading (route class 5),
    /// the cement delivery (route class 6) and the tasks of the delivery site's menu.
    /// </summary>
    public class SmartFlowAggregatesTests : SmartFlowStart.SmartFlowPhone
    {
        /// <summary>
        /// A PIN from the app's own generator, typed wherever a supervisor or manual override asks
        /// for one.
        /// </summary>
        private readonly string _pin = new PinValidationViewModel.MdtPinGenerator().GeneratePin();

        public SmartFlowAggregatesTests()
        {
            // Every test in this class runs as the scanning handset.
            Device = "Zebra Technologies TC52";
        }

        /// <summary>
        /// Provisions BULK24, logs on driver 7070 and scans the given trailer, then tractor TR50,
        /// to pick the journey. As the asserted calls show, TL51 leads to journey 5001 and TL52 to
        /// journey 6001; the test's own lines follow.
        /// </summary>
        private static string[] OnJourney(string trailer, params string[] lines) =>
            Provision("BULK24").Concat(new[] { "type Driver id 7070", "tap Logon", "tap Journey execution", "scan " + trailer, "scan TR50" }).Concat(lines).ToArray();

        /// <summary>
        /// A printed name followed by the signature, as each signing page needs.
        /// </summary>
        private static string[] Sign(string name) => new[] { "type Printed name " + name, "sign" };

        [Fact]
        public void Loading_PreviousGoodsWithTheSupervisor_SiloTareOverrideAndGrossWeight_CompleteTheJourney()
        {
            // Previous goods need a supervisor override with the PIN before loading. Tare 15 is
            // taken through a manual override, then gross weight is refused at 50 and at 43.5 and
            // accepted at 40.
            var screens = Run(OnJourney("TL51", new[]
            {
                "tap Start loading", "tap Continue", "type Select previous goods Flour", "tap OK", "tap Supervisor override",
                "type PinEntry " + _pin, "type Outcome Prev Goods Pass", "type Reason PG1 - Tanker washed out", "tap Confirm"
            }.Concat(Sign("Sid Super")).Append("tap Confirm").Concat(Sign("Bea Bulk")).Concat(new[]
            {
                "tap Confirm", "scan CEM1-S3", "type Silo number 3", "tap Continue",
                "type Tare weight 15", "type Tare tally number 1001", "tap Continue", "tap Manual override", "type PinEntry " + _pin,
                "type Gross weight 50", "type Gross tally number 1002", "tap Continue", "tap OK",
                "type Gross weight 43.5", "tap Continue", "tap OK", "type Gross weight 40", "tap Continue"
            }).Concat(Sign("Bea Bulk")).Append("tap Complete journey").ToArray()));

            // Each After looks for its marker in the text that follows the previous one. The
            // tolerance, max laden and payload messages must therefore appear in this order before
            // the journey ends on the on-shift menu.
            var weights = After(After(screens, "Tare weight not within tolerance"), "Gross weight greater than max laden weight");
            After(After(weights, "Net weight greater than payload weight"), "=== On shift menu ===");
            // The supervisor's override records a pass with clause PG1, chosen from "PG1 - Tanker
            // washed out".
            var supervisor = Import("Prev Goods Override")["activityResults"][0];
            Assert.Equal(true, (bool)supervisor["passed"]);
            Assert.Equal("PG1", (string)supervisor["clause"]["code"]);
            Assert.Equal(3m, (decimal)Import("Silo Entry")["activityResults"][0]["number"]);
            Assert.Equal(15m, (decimal)Import("Vehicle Tare Weight")["activityResults"][0]["number"]);
            // Only the last gross weight, 40, reaches the import; 50 and 43.5 were refused.
            Assert.Equal(40m, (decimal)Import("Gross Weight (L)")["activityResults"][0]["number"]);
            Assert.Contains("POST journey/5001/MDT/completion", Received());
        }

        [Fact]
        public void Delivery_SiteOverrideDischargePartDeliverySurveyAndFinalWeight_CompleteTheJourney()
        {
            // Arrival uses the can't-scan path with the PIN: SITE-X is refused and SITE-C70
            // accepted. The load is part-delivered with reason DR2 and surveyed as good. The final
            // gross weight is refused at 45 and accepted at 30.
            var screens = Run(OnJourney("TL52", new[]
            {
                "tap Accept journey", "tap Depart", "tap Menu", "tap Journey information", "tap Done", "tap Arrive",
                "tap Cant scan", "type PinEntry " + _pin, "type BarcodeEntry SITE-X", "tap OK", "tap OK", "type BarcodeEntry SITE-C70", "tap OK",
                "tap Permission given"
            }.Concat(Sign("Site Foreman")).Concat(new[] { "tap Confirm", "scan CEM1", "tap Part delivery", "type Reason DR2 - Silo full", "tap Confirm" })
             .Concat(Sign("Site Foreman")).Concat(new[]
            {
                "tap Confirm", "tap SurveyGood", "tap Depart", "tap Arrive",
                "type Enter gross weight 45", "tap Continue", "tap OK", "type Enter gross weight 30", "tap Continue", "tap Complete journey"
            }).ToArray()));

            // Markers are checked in order: journey information, the invalid barcode message, the
            // discharge permission page, the survey and the invalid gross weight message.
            var site = After(After(After(screens, "=== Journey information ==="), "Site arrival invalid barcode scanned"), "=== Discharge permission ===");
            After(After(After(site, "=== Survey ==="), "Invalid gross weight"), "=== On shift menu ===");
            Assert.Equal(5071, (int)Import("Site BC Override")["activityResults"][0]["activityID"]);
            Assert.Equal("DR2", (string)Import("Part Bulk Delivery")["activityResults"][0]["clause"]["code"]);
            Assert.Equal("Good", (string)Import("Survey")["activityResults"][0]["text"]);
            Assert.Equal(30m, (decimal)Import("Gross Weight (D)")["activityResults"][0]["number"]);
            // The last proof call for site visit 2 carries the foreman's printed name as
            // signatory.
            var proof = Calls().Last(c => (string)c["path"] == "journey/6001/siteVisit/2/MDT/PODPOC");
            Assert.Equal("Site Foreman", (string)proof["body"]["signatory"]);
            Assert.Contains("POST journey/6001/MDT/completion", Received());
        }

        [Fact]
        public void Tasks_FromTheSiteMenu_WithTheirChecksSignatureCombinedPageAndPhoto_GoToTheTmc_ThenARefusedDischargeDepartsWithoutProof()
        {
            // Runs these tasks from the site menu. The silo alarm override is failed, then
            // confirmed with text and a signature. Multi silo delivery gets number 2 and a pass,
            // Take 5 is answered N/A and the silo disc override gets a photo. Discharge is then
            // refused with DR1 before departing and completing.
            var screens = Run(OnJourney("TL52", new[]
            {
                "tap Accept journey", "tap Depart", "tap Arrive", "scan SITE-C70", "tap Menu", "tap Silo alarm override",
                "tap Fail", "tap Confirm", "tap OK", "type Enter text Customer asked to top up", "tap Confirm"
            }.Concat(Sign("Site Foreman")).Concat(new[]
            {
                "tap OK", "tap Menu", "tap Multi silo delivery", "tap Done", "tap OK", "type Enter number 2", "tap Pass", "tap Done",
                "tap Menu", "tap Take 5", "tap N/A", "tap Yes", "tap Confirm",
                "tap Menu", "tap Silo disc override", "tap ImageCaptureCameraIcon", "tap Confirm",
                "tap Permission refused", "type Reason DR1 - Site not ready", "tap Confirm", "tap Depart", "tap Arrive", "tap Complete journey", "wait 3"
            }).ToArray()));

            // The site menu lists its five tasks in this order, and the multi silo task asks for a
            // number.
            After(After(screens, "(Silo alarm override) (Silo disc override) (Multi silo delivery) (Take 5) (Dust emissions log)"), "Enter number");
            var alarm = Import("Silo Alarm Override");
            // The alarm task imports two results: the failed check first, then the passed entry
            // carrying the text.
            Assert.Equal(new JToken[] { false, true }, alarm["activityResults"].Select(a => a["passed"]));
            Assert.Equal("Customer asked to top up", (string)alarm["activityResults"][1]["text"]);
            Assert.Equal("Site Foreman", (string)alarm["signatory"]);
            var silos = Import("Multi Silo Delivery")["activityResults"];
            Assert.Equal(2m, (decimal)silos[0]["number"]);
            Assert.Equal(true, (bool)silos[1]["passed"]);
            // N/A is imported as a null pass value, not as false.
            Assert.Equal(JTokenType.Null, Import("Take 5")["activityResults"][0]["passed"].Type);
            Assert.NotEmpty((string)Import("Silo Disk Override")["activityResults"][0]["image"]);
            // Only the departure page up to its Depart button is searched, so the next site's name
            // must be on that page.
            var departure = After(After(screens, "=== Discharge refused ==="), "=== Departure ===").Split("(Depart)")[0];
            Assert.Contains("Riverside Concrete", departure);
            // The refused site's proof goes once, with the journey's completion; the depot is announced as the next site.
            Assert.Single(Received(), c => c == "POST journey/6001/siteVisit/2/MDT/PODPOC");
            Assert.Contains("POST journey/6001/siteVisit/3/MDT/enroute", Received());
        }

        /// <summary>
        /// Everything the TMC stand-in received, in order.
        /// </summary>
        private IEnumerable<JToken> Calls() => JArray.Parse(Servers.GetStringAsync("/tmc-received").Result);

        /// <summary>
        /// Each call as "METHOD path", for example "POST journey/6001/MDT/completion", in the order
        /// Calls returns them.
        /// </summary>
        private string[] Received() => Calls().Select(c => c["method"] + " " + c["path"]).ToArray();

        /// <summary>
        /// The task result of the last calendar entry import of this task.
        /// </summary>
        private JToken Import(string task) =>
            Calls().Last(c => ((string)c["path"]).EndsWith("/calendarEntries") && (string)c["body"]["calendarEntry"]["text"] == task)["body"]["calendarEntry"]["taskResult"];
    }
}
