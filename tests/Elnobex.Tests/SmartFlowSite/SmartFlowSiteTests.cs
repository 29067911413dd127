/*
 * End-to-end tests of deliveries at a customer site. Each test runs the app as a child process
 * through SmartFlowPhone.Run and feeds it one scripted line at a time. It then checks the captured
 * screen text with After and the request bodies the stub back office recorded, read through
 * Received. Each script starts with ArriveWith, which provisions, logs on, scans the given
 * trailer, accepts the journey and arrives at the first site. It then adds the steps under test
 * and, where the visit has to close, SealAndDepart. Chained After calls check order, because each
 * one searches only from the previous match onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Tests.SmartFlowStart;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowSite
{
    /// <summary>
    /// SmartFlow at a customer site, run from its MainActivity on a handset with a scanner against
    /// stubs/Servers: deliveries with their details, proof and photos, clauses, trailer seals and the
    /// trailer area. Journey 3001 (trailer TL07) reaches Harbour Foods, journey 3003 (trailer TL08,
    /// sealed doors) Quayside Market.
    /// </summary>
    public class SmartFlowSiteTests : SmartFlowPhone
    {
        /// <summary>
        /// Lines that pass the trailer seals check with the seals intact and sign for it. The TL08
        /// tests put these right after arriving, before any consignment is opened.
        /// </summary>
        private static readonly string[] SealsIntact = { "tap Seals intact", "sign", "type Printed name Ann Gate", "tap Complete" };

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test in the class,
        /// and Run passes the value to the app as ANDROIDHOST_DEVICE.
        /// </summary>
        public SmartFlowSiteTests()
        {
            Device = "Zebra Technologies TC52";
        }

        [Fact]
        public void Deliver_DetailsWithAcceptedClausedAndOverageQuantities_ThenProofOfDelivery()
        {
            // D3001-1 gets 3 accepted and a damage clause of 2 with a photo. D3001-2 is accepted
            // without typing a quantity and then marked as an overage with a reason. ORD-3001 is
            // proved with a photo and a signature, and ORD-3002 is confirmed and signed by a
            // second person.
            var screens = Run(ArriveWith("TL08").Concat(SealsIntact).Concat(new[]
            {
                "tap ORD-3001", "scan 5012345000059", "tap D3001-1", "tap Accepted quantity", "type Accepted quantity 3", "tap Confirm",
                "tap Problem", "type Reason DMG - Damaged", "tap Confirm", "tap ImageCaptureCameraIcon", "tap Confirm", "type Problem quantity 2", "tap Confirm", "tap Done",
                "tap D3001-2", "tap Accepted quantity", "tap Confirm", "tap Overage", "tap Overage reason", "tap Confirm", "tap Done",
                "tap Confirm", "tap ImageCaptureCameraIcon", "tap Confirm", "sign", "type Printed name Ann Gate", "tap Complete",
                "tap ORD-3002", "tap Confirm", "sign", "type Printed name Bo Stall", "tap Complete"
            }).Concat(SealAndDepart()));

            // The partial-rejection text must come before the over-delivery text, since the outer
            // After searches only from the inner match on.
            After(After(screens, "PartiallyRejected"), "Over delivered");
            // Both consignments travel in the one proof call for site visit 2 of journey 3003;
            // Single fails the test if that call was recorded zero times or more than once.
            var consignments = (JArray)Received("POST journey/3003/siteVisit/2/MDT/PODPOC").Single()["consignments"];
            var delivered = consignments.Single(c => (string)c["orderRef"] == "ORD-3001");
            Assert.Equal("Ann Gate", (string)delivered["signatory"]);
            // Details are read by position, so the first detail must carry exactly one clause: the
            // damage code, the quantity 2 typed for it, and a photo.
            var problem = delivered["details"][0]["clauses"].Single();
            Assert.Equal(("DMG", 2f), ((string)problem["code"], (float)problem["qty"]));
            Assert.NotNull((string)problem["image"]);
            // The second detail's only clause is the overage.
            Assert.Equal("OVR", (string)delivered["details"][1]["clauses"].Single()["code"]);
            Assert.Equal("Bo Stall", (string)consignments.Single(c => (string)c["orderRef"] == "ORD-3002")["signatory"]);
        }

        [Fact]
        public void Photos_OfSeveralSelectedConsignments_AreSentForThoseThatNeedThem()
        {
            // Two consignments are selected and delivered together. Confirming before any photo
            // brings up the "No photos taken" message, which OK dismisses. The third camera tap
            // finds the icon disabled, so only two photos exist.
            var screens = Run(ArriveWith("TL08").Concat(SealsIntact).Concat(new[]
            {
                "tap Select", "tap Select #2", "tap Deliver selected", "tap Confirm", "tap OK",
                "tap ImageCaptureCameraIcon", "tap ImageCaptureCameraIcon", "tap ImageCaptureCameraIcon", "tap Confirm",
                "sign", "type Printed name Ann Gate", "tap Complete"
            }).Concat(SealAndDepart()));

            After(After(screens, "No photos taken"), "\"ImageCaptureCameraIcon\" is disabled.");
            // One image upload is expected, and it belongs to ORD-3001; Single fails the test if
            // the other selected consignment produced an upload of its own.
            var images = Received("PUT consignment/images").Single()["consignmentImages"];
            Assert.Equal("ORD-3001", (string)images["orderRef"]);
            Assert.Equal(2, images["images"].Count());
        }

        [Fact]
        public void Clauses_RejectAConsignmentWithItsPhoto_AndClauseTheNextSite()
        {
            // At site 2 of journey 3001 the consignment is rejected as refused, with supporting
            // text and a photo. The driver departs, arrives at site 3 and clauses that whole site
            // from the menu as no access.
            var screens = Run(ArriveWith("TL07").Concat(new[]
            {
                "tap Reject or reset", "tap Yes", "tap Confirm", "tap OK", "type Reason REF - Refused by customer",
                "type Enter any supporting text Boxes wet", "tap Confirm", "tap ImageCaptureCameraIcon", "tap Confirm",
                "tap Continue", "tap Depart", "tap Arrive", "tap Menu", "tap Clause site", "type Reason ACC - No access", "tap Confirm"
            }));

            // "Select a value" must show before the refusal is recorded as "Refused".
            After(After(screens, "Select a value"), "Refused");
            // The rejection is the clause of the first consignment in site visit 2's proof call,
            // holding the code and the text as typed.
            var refused = Received("POST journey/3001/siteVisit/2/MDT/PODPOC").Single()["consignments"][0]["clause"];
            Assert.Equal(("REF", "Boxes wet"), ((string)refused["code"], (string)refused["comments"]));
            Assert.NotNull((string)refused["image"]);
            // Site visit 3's proof carries its clause at the top level of the body, not under a
            // consignment.
            Assert.Equal("ACC", (string)Received("POST journey/3001/siteVisit/3/MDT/PODPOC").Single()["clause"]["code"]);
        }

        [Fact]
        public void TrailerSeals_CheckFailsWithAClause_ThenNewSealsAreEntered()
        {
            // The seals check fails with a seal-broken clause and a signature, then two
            // consignments are delivered with a photo. At departure, Confirm with no seal is
            // refused, and so is "SL1". Skip(1) drops the "tap Continue" of SealAndDepart, because
            // this script has already typed it.
            var screens = Run(ArriveWith("TL08").Concat(new[]
            {
                "tap Seals broken", "tap Confirm", "tap OK", "type Reason SBR - Seal broken", "tap Confirm", "sign", "type Printed name Ann Gate", "tap Complete",
                "tap Select", "tap Select #2", "tap Deliver selected", "tap ImageCaptureCameraIcon", "tap Confirm", "sign", "type Printed name Ann Gate", "tap Complete",
                "tap Continue", "tap Confirm", "tap OK", "type Seal 1 SL1", "tap Confirm", "tap OK"
            }).Concat(SealAndDepart().Skip(1)));

            // Three texts must appear in this order: "SL4711", then the empty-seal message, then
            // the seal-length message.
            After(After(After(screens, "SL4711"), "Enter at least one seal."), "Invalid seal length");
            // The broken-seal clause goes to the trailer's own endpoint rather than into a site
            // visit's proof.
            Assert.Equal("SBR", (string)Received("POST trailer/TL08/insertSealsClause").Single()["trailerSealsClause"]["code"]);
            var seals = Received("POST trailer/TL08/insertSeals").Single();
            // The single insertSeals body holds both the new seal and the departure signatory.
            Assert.Equal(("SL5001", "Dana Driver"), ((string)seals["trailerSeals"]["trailerSeal1"], (string)seals["signatory"]));
        }

        [Fact]
        public void TrailerArea_DropPickUpAndSwap_TheSealedTrailerThenAsksForSeals()
        {
            // Pick up is first tapped with no trailer id, and OK dismisses the error. TL09 is then
            // picked up and TL08 swapped in. Continue after Done leads to the seals screen.
            var screens = Run(ArriveWith("TL07").Concat(new[]
            {
                "tap TrailerAreaToolbarItem", "tap Drop trailer", "tap Pick up trailer", "tap Pick up", "tap OK",
                "type Trailer id TL09", "tap Pick up", "tap Swap trailer", "type Trailer id TL08", "tap Swap", "tap Done", "tap Continue"
            }));

            After(After(screens, "Trailer id required"), "=== Trailer seals ===");
            Assert.Single(Received("POST trailer/TL07/drop"));
            Assert.Single(Received("POST trailer/TL09/pickup"));
            // The swap is sent as a pickup of TL08, with TL09, the trailer attached at that point,
            // as the old trailer.
            Assert.Equal("TL09", (string)Received("POST trailer/TL08/pickup").Single()["oldTrailerId"]);
        }

        [Fact]
        public void ConsignmentItems_SearchShowsTheMatchingItemsOnly()
        {
            var screens = Run(ArriveWith("TL08").Concat(SealsIntact).Concat(new[] { "tap ORD-3001", "type Search items 3001-2", "tap Search" }));

            // Only the text from the last consignment screen onward is checked, so the unfiltered
            // list shown before the search cannot satisfy the assertions.
            var filtered = screens.Substring(screens.LastIndexOf("=== Consignment ===", StringComparison.Ordinal));
            Assert.Contains("(D3001-2)", filtered);
            Assert.DoesNotContain("(D3001-1)", filtered);
        }

        [Fact]
        public void ConsignmentItems_AScanOfAnItemPlannedAtTheMultiScanQuantity_AsksForTheQuantity()
        {
            // The scanned item asks for a quantity instead of counting the scan, and 11 is typed
            // in.
            var screens = Run(ArriveWith("TL08").Concat(SealsIntact).Concat(new[] { "tap ORD-3001", "scan 5012345000066", "type Accepted quantity 11", "tap Confirm" }));

            // The item screen after the quantity prompt must show the label and 11 on consecutive
            // lines.
            Assert.Contains("Accepted" + Environment.NewLine + "11", After(After(screens, "=== Accepted quantity ==="), "=== Item ==="));
        }

        [Fact]
        public void ConsignmentItems_RemovingAnOverage_TakesItsQuantityOffAgain()
        {
            var screens = Run(ArriveWith("TL08").Concat(SealsIntact).Concat(new[]
            {
                "tap ORD-3001", "tap D3001-2", "tap Accepted quantity", "tap Confirm", "tap Overage", "tap Overage reason", "tap Confirm", "tap Remove"
            }));

            // From the last item screen onward, the accepted quantity reads 12 and no Remove
            // button is shown.
            var removed = screens.Substring(screens.LastIndexOf("=== Item ===", StringComparison.Ordinal));
            Assert.Contains("Accepted" + Environment.NewLine + "12", removed);
            Assert.DoesNotContain("(Remove)", removed);
        }

        [Fact]
        public void SitePhotos_AreSentWithTheVisitsProofAtDeparture()
        {
            // A site photo is taken at site 2 of journey 3001 before departing.
            Run(ArriveWith("TL07").Concat(new[] { "tap Continue", "tap Site photos", "tap ImageCaptureCameraIcon", "tap Confirm", "tap Depart" }));

            // That visit's single proof call must hold exactly one image in its images array.
            Assert.Single(Received("POST journey/3001/siteVisit/2/MDT/PODPOC").Single()["images"]);
        }

        /// <summary>
        /// Logs on to the journey of this trailer, accepts it, departs the depot and arrives at its
        /// first customer site.
        /// </summary>
        private static IEnumerable<string> ArriveWith(string trailer) => Provision("TRIAL24").Concat(new[]
        {
            "type Driver id 4711", "tap Logon", "tap Journey execution", "scan " + trailer, "scan TR01", "tap Accept journey", "tap Depart", "tap Arrive"
        });

        /// <summary>
        /// Lines that leave a site: Continue, seal 1 entered as SL5001, a signature by Dana Driver,
        /// then Depart. The seals test uses all of these lines but the first.
        /// </summary>
        private static IEnumerable<string> SealAndDepart() => new[]
        {
            "tap Continue", "type Seal 1 SL5001", "tap Confirm", "sign", "type Printed name Dana Driver", "tap Complete", "tap Depart"
        };

        /// <summary>
        /// The bodies of the calls the TMC stand-in received, as "METHOD path".
        /// </summary>
        private IEnumerable<JToken> Received(string call) =>
            JArray.Parse(Servers.GetStringAsync("/tmc-received").Result).Where(r => r["method"] + " " + r["path"] == call).Select(r => r["body"]).ToList();
    }
}
