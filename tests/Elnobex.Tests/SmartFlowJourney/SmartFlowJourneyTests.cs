using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Tests.SmartFlowStart;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowJourney
{
    /// <summary>
    /// SmartFlow's journey jobs, run from its MainActivity on the phone against stubs/Servers: journey
    /// logon, the journey list, acceptance and activation, the site visit list and journey information,
    /// journey control and journey updates from the office.
    /// </summary>
    public class SmartFlowJourneyTests : SmartFlowPhone
    {
        /// <summary>
        /// Device name set before Run in the tests that scan barcodes.
        /// </summary>
        private const string ScanningPhone = "Zebra Technologies TC52";

        /// <summary>
        /// Built once and reused; tests append their own lines with Concat.
        /// </summary>
        private static readonly string[] LogOnToJourney =
            Provision("TRIAL24").Concat(new[] { "type Driver id 4711", "tap Logon", "tap Journey execution", "scan TL07", "scan TR01" }).ToArray();

        [Fact]
        public void JourneyLogon_ByTrailerAndTractor_WithTheSupervisorOverrideAndAnUnknownTrailer()
        {
            var pin = new PinValidationViewModel.MdtPinGenerator().GeneratePin();

            Device = ScanningPhone;
            // Takes the can't-scan path first: PIN 0000 is refused, the generated PIN is accepted
            // and unknown trailer TL99 gets no journey. Scanning TL07 and TR01 then reaches the
            // site list.
            var screens = Run(Provision("TRIAL24").Concat(new[]
            {
                "type Driver id 4711", "tap Logon", "tap Journey execution",
                "tap Cant scan", "type PinEntry 0000", "tap OK", "type PinEntry " + pin, "type Trailer id TL99", "tap Continue",
                "scan TR01", "tap OK", "scan TL07", "scan TR01"
            }));

            After(After(After(screens, "Invalid pin"), "No journey exist (4022)"), "=== Site list ===");
            var received = Received();
            // Both trailer logons are sent in the order they were tried, the unknown TL99 first.
            Assert.Equal(new[] { "POST trailer/TL99/journeys/MDT/LoggedOnMDT", "POST trailer/TL07/journeys/MDT/LoggedOnMDT" },
                received.Where(r => r.Contains("LoggedOnMDT")));
            // The calendar calls are expected under driver D1001 after logging on with driver id
            // 4711.
            Assert.Contains("POST driver/D1001/startCalendarEntry", received);
            Assert.Contains("POST driver/D1001/calendarEntries", received);
        }

        [Fact]
        public void MultiJourneyLogon_ListsTheJourneysOnOfferAndLogsOnToAnUnplannedOne()
        {
            // Refresh lists the journeys on offer. Choosing the unplanned afternoon one sends
            // UnplannedLoggedOnMDT for journey 3002 and shows its site.
            var screens = Run(Provision("MULTI24").Concat(new[] { "type Driver id 4711", "tap Logon", "tap Refresh", "tap Afternoon collection" }));

            After(After(screens, "(Afternoon collection)"), "Riverside Print");
            Assert.Contains("POST journey/3002/MDT/UnplannedLoggedOnMDT", Received());
        }

        [Fact]
        public void Acceptance_AsksForBackgroundLocationOnDeparture_ThenActivatesTheJourney_WithNoPauseAfterARestart()
        {
            // The first Run only logs on; the second goes on from there with another device name
            // and background location denied.
            Run(Provision("MULTI24").Concat(new[] { "type Driver id 4711", "tap Logon" }));

            Device = "Generic Desktop";
            DeniedPermissions = "android.permission.ACCESS_BACKGROUND_LOCATION";
            var screens = Run("tap Morning deliveries", "tap Accept journey", "tap Depart", "tap No thanks");

            // Departing asks for location while driving, and No thanks still leads on to
            // navigation.
            After(After(screens, "=== Location while driving ==="), "=== Navigation ===");
            var received = Received();
            Assert.Contains("POST journey/3001/MDT/activation", received);
            Assert.Contains("PUT rule/MLPD/journey/3001/sendSystemEvent", received);
            // MULTI24's config leaves Journey.Suspend.Enabled off: no Pause, also on the page restored after a restart.
            Assert.DoesNotContain("(Pause journey)", screens + After(Run(), "=== Navigation ==="));
        }

        [Fact]
        public void SiteVisitList_AndJourneyInformation_ShowTheSitesTheServerSent()
        {
            Device = ScanningPhone;
            // Accepts and departs, then opens journey information and a site, which must show the
            // site details and notes the server sent.
            var screens = Run(LogOnToJourney.Concat(new[]
            {
                "tap Harbour Foods", "tap Site list", "tap Accept journey", "tap Depart", "tap Menu", "tap Journey information", "tap Mill Lane Bakery"
            }));

            // Site details are looked for after the site's name, then the navigation page.
            After(After(After(screens, "Mill Lane Bakery"), "Deliver to goods in, bay 3"), "=== Navigation ===");
            After(After(screens, "=== Journey information ==="), "Ring the bell at the side door");
        }

        [Fact]
        public void JourneyControl_PauseResumeAndComplete_ThenBackOnShift()
        {
            Device = ScanningPhone;
            // Pauses after departing and logs on again to resume. It then arrives and departs
            // through the remaining sites and completes.
            var screens = Run(LogOnToJourney.Concat(new[]
            {
                "tap Accept journey", "tap Depart", "tap Pause journey", "tap Confirm",
                "tap Journey execution", "scan TL07", "scan TR01", "tap Accept journey",
                "tap Arrive", "tap Continue", "tap Depart", "tap Arrive", "tap Continue", "tap Depart", "tap Arrive", "tap Complete journey"
            }));

            // Between the Pause button and the site list after resuming, the start-of-journey page
            // must not appear again.
            var resumed = After(After(screens, "(Pause journey)"), "=== Site list ===");
            Assert.DoesNotContain("=== Start of journey ===", resumed);
            After(After(resumed, "=== Completed ==="), "=== On shift menu ===");
            var received = Received();
            // Keeps only calls on journey 3001's MDT path; trailer logons use another path and
            // drop out.
            var journeyCalls = received.Where(r => r.StartsWith("POST journey/3001/MDT/")).ToArray();
            // The last path segment of each call, in order, must give activation, suspension,
            // resumeJourney, completion.
            Assert.Equal(new[] { "activation", "suspension", "resumeJourney", "completion" }, journeyCalls.Select(c => c.Split('/').Last()));
            // The resumed journey goes on at Harbour Foods: the depot, done before the pause, is not departed again.
            Assert.Single(received, "POST journey/3001/siteVisit/1/MDT/PODPOC");
            Assert.Single(received, "PUT rule/MDFD/journey/3001/sendSystemEvent");
        }

        [Fact]
        public void JourneyControl_ResetSwapDriverAndAbort_SendTheirCallsAndEndTheJourney()
        {
            Device = ScanningPhone;
            // Back with Yes resets the journey before acceptance. The driver is swapped after
            // departing, and the next logon aborts, with Abort journey tapped twice, the second
            // time on the abort page.
            var screens = Run(LogOnToJourney.Concat(new[]
            {
                "back", "tap Yes", "tap Journey execution", "scan TL07", "scan TR01",
                "tap Accept journey", "tap Depart", "tap Swap driver", "tap Confirm",
                "tap Journey execution", "scan TL07", "scan TR01", "tap Accept journey", "tap Abort journey", "tap Abort journey"
            }));

            After(After(After(screens, "Reset the journey and go back?"), "=== Abort journey ==="), "=== On shift menu ===");
            // The leading space keeps only paths that begin with journey/3001/MDT/, and the last
            // segment names each call.
            var journeyCalls = Received().Where(r => r.Contains(" journey/3001/MDT/")).Select(r => r.Split('/').Last()).ToArray();
            // Exactly these five calls, in this order, are expected on the journey's path over the
            // whole session.
            Assert.Equal(new[] { "LoggedOnMDT", "activation", "suspension", "resumeJourney", "LoggedOnMDT" }, journeyCalls);
        }

        [Fact]
        public void JourneyUpdate_FromTheOffice_IsMergedAcknowledgedAndOpensJourneyInformation()
        {
            Device = ScanningPhone;
            // Concat is lazy, so the lines and server work inside OfficeAddsASiteVisit run only
            // when the script is read that far.
            var screens = Run(LogOnToJourney.Concat(new[] { "tap Accept journey", "tap Depart" }).Concat(OfficeAddsASiteVisit()));

            After(After(screens, "Critical journey update received"), "(Castle Dairy)");
            var received = Received();
            // The update is numbered 1, and the phone reports it received, then acknowledged.
            Assert.Contains("PUT journey/3001/update/1/received", received);
            Assert.Contains("PUT journey/3001/update/1/acknowledged", received);
        }

        /// <summary>
        /// Once the journey runs, the office adds a site visit; the lines go on when the phone has taken
        /// the update (it polls every minute), tap away the alert and open the notification.
        /// </summary>
        private IEnumerable<string> OfficeAddsASiteVisit()
        {
            // Because this is an iterator, the code after each yield runs only when the next line
            // is asked for, that is, after "show" has been handed over.
            yield return "show";
            WaitFor("POST journey/3001/MDT/activation");
            // The new visit: drop 5, call sequence 3, site C400 Castle Dairy, not a depot, with
            // one note.
            var siteVisit = new JObject
            {
                ["journeyDropId"] = 5,
                ["callSequence"] = 3,
                ["site"] = new JObject { ["id"] = "C400", ["name"] = "Castle Dairy", ["city"] = "Selby", ["isDepot"] = false },
                ["notes"] = new JArray("Added by the office")
            };
            Servers.PostAsync("/tmc/demo/v1/office/journey/3001/siteVisits", new StringContent(siteVisit.ToString(), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            // Waits until the phone has picked up the update before its alert is tapped away.
            WaitFor("PUT journey/3001/update/1/received");
            yield return "tap OK";
            yield return "tap New notifications";
        }

        private void WaitFor(string call)
        {
            // Polls once a second and stops after three minutes whether or not the call arrived.
            // In every case it then pauses two more seconds before returning.
            var waited = Stopwatch.StartNew();
            while (!Received().Contains(call) && waited.Elapsed < TimeSpan.FromMinutes(3))
                Thread.Sleep(1000);
            Thread.Sleep(2000);
        }

        /// <summary>
        /// What the TMC stand-in received, as "METHOD path" in order.
        /// </summary>
        private string[] Received() =>
            JArray.Parse(Servers.GetStringAsync("/tmc-received").Result).Select(r => r["method"] + " " + r["path"]).ToArray();
    }
}
