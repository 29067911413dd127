/*
 * End-to-end tests of travel between sites. Each test runs the app with scripted lines, then
 * checks the screens in order with After and the calls the stub recorded, read through Received.
 * JourneyUnderWay provisions, logs on, scans TL07 and TR01, accepts the journey and departs; tests
 * then add gps fixes, waits and taps. The queue test runs the app around StopServers and
 * StartServers. Its first script, OfficeTakesMillLaneOff, is a lazy iterator that blocks between
 * lines until the stub has seen a call or the queue has archived a file. Until caps each such wait
 * at two minutes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Tests.SmartFlowStart;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowSiteVisits
{
    /// <summary>
    /// SmartFlow on the way to each site and away from it, run from its MainActivity on the phone against
    /// stubs/Servers: the next site and sat-nav, arrival and departure by hand and by geofence, the departure
    /// signature, tracking, and the request queue while the servers are down.
    /// </summary>
    public class SmartFlowSiteVisitTests : SmartFlowPhone
    {
        /// <summary>
        /// A static array shared by all the tests. It ends just after departure, so each test goes
        /// on from the way to the first customer site.
        /// </summary>
        private static readonly string[] JourneyUnderWay = Provision("TRIAL24").Concat(new[]
        {
            "type Driver id 4711", "tap Logon", "tap Journey execution", "scan TL07", "scan TR01", "tap Accept journey", "tap Depart"
        }).ToArray();

        /// <summary>
        /// Departure_AsksForTheSignature overrides this value before its first run.
        /// </summary>
        public SmartFlowSiteVisitTests()
        {
            Device = "Zebra Technologies TC52";
        }

        [Fact]
        public void NextSite_IsSentEnRoute_AndSatNavOpensGoogleMapsAfterItsDisclaimer()
        {
            // Navigation is tapped twice. The first tap shows the disclaimer, which Continue
            // accepts; the second goes on to the site location.
            var screens = Run(JourneyUnderWay.Concat(new[] { "tap Navigation", "tap Continue", "tap Navigation", "tap Site location" }));

            var disclaimer = After(screens, "Keep your eyes on the road");
            // launched starts at the first navigation launch; the assertion below checks that the
            // disclaimer is not shown again after it.
            var launched = After(disclaimer, "started android.intent.action.VIEW google.navigation:q=53.7443,-0.3326");
            // After the navigation intent, a geo URI naming the site must follow.
            After(After(launched, "google.navigation:q=53.7443,-0.3326"), "geo:53.7443,-0.3326?q=53.7443,-0.3326(Harbour%20Foods)");
            Assert.DoesNotContain("Keep your eyes on the road", launched);
            // The enroute for site visit 2 is among the recorded calls.
            Assert.Contains("POST journey/3001/siteVisit/2/MDT/enroute", Received().Select(r => r.Call));
        }

        [Fact]
        public void Arrival_ByRadialAndPolygonGeofenceAndByHand_AndDepartureByLeavingTheGeofence()
        {
            // A fix at site 2, sent again after an 11-second wait, arrives there without a tap.
            // The fix between sites leaves the geofence and departs. Site 3 is reached the same
            // way and left by hand, and site 4 is arrived at by hand.
            var screens = Run(JourneyUnderWay.Concat(new[]
            {
                "gps 53.8008 -1.5491", "gps 53.7443 -0.3326", "wait 11", "gps 53.7443 -0.3326", "tap Continue",
                "gps 53.80 -0.90",
                "gps 53.9590 -1.0815", "wait 11", "gps 53.9590 -1.0815", "tap Continue", "tap Depart",
                "tap Arrive"
            }));

            // The site texts must show in the order the visits are reached.
            After(After(After(After(screens, "Deliver to goods in, bay 3"), "Mill Lane Bakery"), "Ring the bell at the side door"), "Northgate Depot");
            var calls = Received().Select(r => r.Call).ToList();
            // Arrival and proof calls per site visit, in the order sent, with enroute calls left
            // out; visit 1 has a proof but no arrival call.
            Assert.Equal(new[] { "1/MDT/PODPOC", "2/MDT/arrival", "2/MDT/PODPOC", "3/MDT/arrival", "3/MDT/PODPOC", "4/MDT/arrival" },
                calls.Where(c => c.Contains("siteVisit/") && !c.EndsWith("enroute")).Select(c => c.Split("siteVisit/")[1]));
            // The codes are sorted, so only which codes were sent and how often is checked, not
            // their order; Split('/')[1] takes the second path segment.
            Assert.Equal(new[] { "MAAD", "MAAS", "MAAS", "MDCO", "MDCO", "MDFD", "MDFS", "MDFS" },
                calls.Where(c => c.EndsWith("sendSystemEvent")).Select(c => c.Split('/')[1]).OrderBy(r => r));
        }

        [Fact]
        public void Departure_AsksForTheSignature_AndTomTomGetsTheVehicleProfile()
        {
            // Set before Run, so this test's runs report this handset instead of the one set by
            // the constructor.
            Device = "TomTom Hub";
            // After arriving at site 2, the first Depart opens the signature screen. A second
            // Depart with nothing signed is refused, and OK dismisses the message. The name and
            // signature then let the driver depart, and the next site follows.
            var screens = Run(Provision("HAULIER24").Concat(new[]
            {
                "type Haulier pin 9090", "type Route id R100", "tap Continue", "tap Accept journey", "tap Depart",
                "tap Navigation", "tap Continue", "tap Arrive", "tap Continue", "tap Depart",
                "tap Depart", "tap OK", "type Printed name Sam Stores", "sign", "tap Depart"
            }));

            // TR01 and TL07 together: the higher height, width and axle load, the lengths and laden weights added.
            var profile = "navigation app: vehicle profile PLANNING_SPEED_LIMIT=0, VEHICLE_HAZMAT=, VEHICLE_MEASURE_AXLE_WEIGHT=11500000, " +
                "VEHICLE_MEASURE_HEIGHT=4000, VEHICLE_MEASURE_LENGTH=21100, VEHICLE_MEASURE_WEIGHT=50000000, VEHICLE_MEASURE_WIDTH=2550, VEHICLE_TYPE=TRUCK";
            // The vehicle profile must be sent before navigation starts.
            After(After(screens, profile), "started android.intent.action.VIEW google.navigation:q=53.7443,-0.3326");
            After(After(After(screens, "=== Signature ==="), "Signature is required."), "Mill Lane Bakery");
            var departure = Received().Single(r => r.Call == "POST journey/3001/siteVisit/2/MDT/PODPOC").Body;
            Assert.Equal("Sam Stores", (string)departure["signatory"]);
            Assert.StartsWith("iVBORw0KGgo", (string)departure["signature"]);
            // The departure time must not be earlier than the arrival time in the same body.
            Assert.True((DateTime)departure["atd"] >= (DateTime)departure["ata"]);

            // Journey 3003 on a new install: TR01's profile there holds its weight only.
            Directory.Delete(AppData, true);
            // With the app data deleted, this run is a new install. The app's own PIN generator
            // gives the code that the Cant scan prompts accept in place of scanning the trailer
            // and tractor.
            var pin = new PinValidationViewModel.MdtPinGenerator().GeneratePin();
            var missing = Run(Provision("TRIAL24").Concat(new[]
            {
                "type Driver id 4711", "tap Logon", "tap Journey execution", "tap Cant scan", "type PinEntry " + pin, "type Trailer id TL08",
                "tap Cant scan", "type PinEntry " + pin, "type Tractor id TR01", "tap Logon", "tap Accept journey", "tap Depart",
                "tap Navigation", "tap Continue", "tap Continue"
            }));
            // Journey 3003 warns of missing vehicle profiles and still starts navigation.
            After(After(missing, "Missing vehicle profiles"), "started android.intent.action.VIEW google.navigation:q=53.7047,-0.8733");
        }

        [Fact]
        public void Tracking_SendsTimedDistanceMovingAndStoppedEvents()
        {
            // A first fix, then three fixes at one other point 11 seconds apart and a last
            // 1-second wait. The move and the standstill produce the tracked events checked below.
            Run(JourneyUnderWay.Concat(new[]
            {
                "gps 53.8008 -1.5491", "wait 11", "gps 53.78 -1.20", "wait 11", "gps 53.78 -1.20", "wait 11", "gps 53.78 -1.20", "wait 1"
            }));

            var events = Received().Where(r => r.Call.EndsWith("/trackedEvents")).Select(r => r.Body["trackedEvent"]).ToList();
            // Distinct and OrderBy make the check ignore order and repeats: each of the four codes
            // must occur at least once, and no other code may occur.
            Assert.Equal(new[] { 3, 6, 14, 20 }, events.Select(e => (int)e["eventCode"]).Distinct().OrderBy(c => c));
            // The first two points lie about 23 km apart, which is why the odometer must pass 20
            // 000 metres.
            Assert.True((double)events.Last()["odometerInMetres"] > 20000);
        }

        [Fact]
        public void Queue_KeepsCallsWhileTheServersAreDown_SendsThemInOrderAndArchivesARefusal()
        {
            // This run ends only once the refused enroute is archived, because "quit" is written
            // only after the iterator's last wait returns.
            Run(OfficeTakesMillLaneOff());
            // With the servers stopped, this run's calls fail and stay queued; "wait 8" keeps the
            // app running while it tries to send.
            StopServers().Wait();
            var down = Run("tap Arrive", "tap Continue", "tap Depart", "tap Arrive", "tap Complete journey", "wait 8");
            // The stub starts afresh, so Received below holds only the calls made after the
            // restart.
            StartServers().Wait();
            // The second run only waits, giving the queue time to send what it kept.
            var up = Run("wait 3");

            After(After(After(down, "Messaging Service Idle"), "Sending message 1 of"), "Upload error");
            After(up, "=== On shift menu ===");
            // The archive from the first run must still be there.
            Assert.True(Archived());
            var calls = Received().Select(r => r.Call).ToList();
            // The POD/POC is queued in the background, so it may follow the next site's enroute.
            var inOrder = new[]
            {
                "POST journey/3001/siteVisit/3/MDT/arrival", "POST journey/3001/siteVisit/3/MDT/PODPOC", "POST journey/3001/MDT/completion"
            };
            // Only these three calls are picked out, so other calls between them do not matter,
            // but their relative order must match.
            Assert.Equal(inOrder, calls.Where(c => inOrder.Contains(c)));
        }

        /// <summary>
        /// Once the journey is under way the office takes Mill Lane off it, so the enroute for Mill Lane is
        /// refused; the lines go on when the queue has archived it.
        /// </summary>
        private IEnumerable<string> OfficeTakesMillLaneOff()
        {
            // Yielded one at a time, so the app is already working through these lines while later
            // steps wait.
            foreach (var line in JourneyUnderWay)
                yield return line;
            // "show" is yielded before the wait, so the app has taken every earlier line by the
            // time WaitFor starts polling.
            yield return "show";
            WaitFor("POST journey/3001/siteVisit/2/MDT/enroute");
            // Visit 3 is removed through the stub's office endpoint; EnsureSuccessStatusCode fails
            // the test if the stub refuses.
            Servers.DeleteAsync("/tmc/demo/v1/office/journey/3001/siteVisits/3").Result.EnsureSuccessStatusCode();
            yield return "tap Arrive";
            yield return "tap Continue";
            yield return "tap Depart";
            // The iterator blocks after its last line, so "quit" waits for the archive; after two
            // minutes it gives up quietly and the Archived assertion decides the outcome.
            Until(Archived);
        }

        private bool Archived()
        {
            // True once any .txt file lies anywhere under the app's RestQueueArchive folder.
            var archive = Path.Combine(AppData, "external", "media", "RestQueueArchive");
            return Directory.Exists(archive) && Directory.EnumerateFiles(archive, "*.txt", SearchOption.AllDirectories).Any();
        }

        /// <summary>
        /// Returns after two minutes even if the call never came.
        /// </summary>
        private void WaitFor(string call) => Until(() => Received().Any(r => r.Call == call));

        private static void Until(Func<bool> done)
        {
            var waited = Stopwatch.StartNew();
            // Polls every half second. A timeout throws nothing, so it only shows up in the
            // assertions that follow.
            while (!done() && waited.Elapsed < TimeSpan.FromMinutes(2))
                Thread.Sleep(500);
        }

        /// <summary>
        /// What the TMC stand-in received since it last started: "METHOD path" and the body, in order.
        /// </summary>
        private List<(string Call, JObject Body)> Received() =>
            JArray.Parse(Servers.GetStringAsync("/tmc-received").Result)
                .Select(r => (r["method"] + " " + r["path"], r["body"] as JObject)).ToList();
    }
}
