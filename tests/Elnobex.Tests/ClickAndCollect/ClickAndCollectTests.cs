/*
 * Drives the store-staff Click & Collect workflow on the phone by passing a script of steps (type,
 * tap, scan, sign, pull, wait, notification) to Run. Chained After calls check that the expected
 * screen texts appear in order. Each test also reads what the consignment API recorded through
 * Received and asserts on request paths and bodies. Scripts are built by Lines from single steps
 * and from step arrays such as Logon and Provision.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.Tests.SmartFlowStart;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.ClickAndCollect
{
    /// <summary>
    /// Click & Collect for store staff, run from SmartFlow's MainActivity on the phone against
    /// stubs/Servers: a system with workflow id cnc (code CNC24, or CNCSSO24 with SSO).
    /// </summary>
    public class ClickAndCollectTests : SmartFlowPhone
    {
        /// <summary>
        /// Flattens its arguments: a string array adds each of its steps, and any other argument is
        /// cast to one string step, so arrays and single steps can be mixed.
        /// </summary>
        private static string[] Lines(params object[] lines) =>
            lines.SelectMany(x => x as string[] ?? new[] { (string)x }).ToArray();

        /// <summary>
        /// Every user logs on with the password "collect"; only the user name differs between
        /// tests.
        /// </summary>
        private static string[] Logon(string username) =>
            new[] { "type Username " + username, "type Password collect", "tap Logon" };

        /// <summary>
        /// What the consignment API received, as method and path with the body.
        /// </summary>
        private JArray Received() => JArray.Parse(Servers.GetStringAsync("/cnc-received").Result);

        /// <summary>
        /// Takes the last recorded request to that path for the reference, so a later request
        /// replaces earlier ones.
        /// </summary>
        private JObject Sent(string path, string reference) =>
            Received().Cast<JObject>().Last(x => (string)x["path"] == path && (string)x["body"]["ConsignmentReference"] == reference);

        /// <summary>
        /// Single over the items of all containers throws if the item code is missing or appears
        /// twice in the order.
        /// </summary>
        private static JObject Item(JObject order, string itemCode) =>
            order["body"]["Containers"].SelectMany(c => c["Items"]).Cast<JObject>().Single(i => (string)i["ItemCode"] == itemCode);

        [Fact]
        public void Logon_AWrongPasswordIsRefused_AndAUserWithTwoStoresChoosesOne()
        {
            // A wrong password is dismissed with OK, then a correct logon for a user with two
            // stores is followed by choosing one of them.
            var screens = Run(Lines(Provision("CNC24"), "type Username sam", "type Password wrong", "tap Logon", "tap OK",
                Logon("sam"), "type Select your store High Street", "tap Confirm"));

            var orders = After(After(After(screens, "Error validating user"), "=== Select your store ==="), "Welcome Sam Taylor.");
            After(After(orders, "CC1004"), "CC1001");
            // The chosen store is expected as siteid=S101 in a request query.
            Assert.Contains(Received(), x => ((string)x["path"]).Contains("siteid=S101"));
        }

        [Fact]
        public void Logon_WithSso_SignsInOnTheSignInPage_AndLogOffSignsOut()
        {
            var screens = Run(Lines(Provision("CNCSSO24"), "wait 5", "type User name alex", "type Password collect", "tap Sign in",
                "wait 1", "tap Menu", "tap Logoff", "wait 3"));

            var orders = After(After(screens, "[User name: alex]"), "Welcome Alex Morgan.");
            After(After(orders, "Logoff"), "(Sign in)");
            Assert.Contains(Received(), x => (string)x["path"] == "/consignment/cc/useridentityfromtmc/alex");
        }

        [Fact]
        public void Orders_RefreshLoadMoreSearchByReferenceAndScanAContainer()
        {
            Device = "Zebra Technologies TC52";

            var screens = Run(Lines(Provision("CNC24"), Logon("sam"), "type Select your store Retail Park", "tap Confirm",
                "scroll", "pull", "type SearchEntry CC2020", "tap SearchButton", "scan T2010"));

            // The count goes from 20 to 22 after scrolling loads page two, then back to 20 after
            // the pull refresh.
            var refreshed = After(After(After(screens, "=== Orders (20) ==="), "=== Orders (22) ==="), "=== Orders (20) ===");
            After(After(After(refreshed, "[SearchEntry: CC2020]"), "CC2020"), "Order CC2010");
            Assert.Contains(Received(), x => ((string)x["path"]).Contains("pagenumber=2"));
            Assert.Contains(Received(), x => ((string)x["path"]).Contains("consignmentreference=CC2020"));
            Assert.Contains(Received(), x => (string)x["path"] == "/consignment/cc/containerid/T2010");
        }

        [Fact]
        public void Order_PickedThenCollectedWithTheAgeCheckAndSignatures_CompletedThroughTheQueue_OrCancelled()
        {
            // Handles three orders in one script: CC1001 is picked with one item rejected as
            // damaged and one marked missing, CC1003 is collected with the age check answered No,
            // a rejected item and a signature, and CC1004 is opened and then cancelled from the
            // menu.
            var screens = Run(Lines(Provision("CNC24"), Logon("alex"), "tap CC1001", "tap Continue", "tap Load", "tap T1002", "tap Missing", "tap C1001", "tap View details",
                "tap Cheddar", "type Reason For Rejection... Damaged", "type Select Quantity... 1", "tap Add", "tap Done", "tap C1001", "tap Missing", "tap Complete",
                "tap CC1003", "tap Continue", "tap Continue", "tap No", "sign", "tap Complete",
                "tap Reject items", "tap Lemonade", "type Reason For Rejection... Not wanted", "type Select Quantity... 1", "tap Add", "tap Done",
                "tap Continue", "sign", "tap Complete",
                "tap CC1004", "tap Continue", "tap Menu", "tap Cancel workflow", "tap Yes", "wait 3"));

            After(After(After(screens, "=== Picking ==="), "=== Age check ==="), "=== Customer signature ===");
            var picked = Sent("/consignment/cc", "CC1001");
            Assert.Equal("CollectionReady", (string)picked["body"]["Status"]);
            // DM is expected for the item rejected as damaged, and MI for the item marked missing.
            Assert.Equal("DM", (string)Item(picked, "4005")["ReasonCodes"][0]["Code"]);
            Assert.Equal("MI", (string)Item(picked, "4003")["ReasonCodes"][0]["Code"]);

            var completed = Sent("/consignment/cc/complete", "CC1003");
            Assert.Equal("Lee Chan", (string)completed["body"]["Signatory"]);
            // Answering No at the age check records the Age Check task as not passed.
            Assert.False((bool)completed["body"]["Tasks"].Single(t => (string)t["TaskName"] == "Age Check")["Passed"]);
            Assert.Equal("RI", (string)Item(completed, "4008")["ReasonCodes"][0]["Code"]);
            Assert.Equal(1, (double)Item(completed, "4009")["ActualQuantity"]);

            var cancelled = Received().Cast<JObject>().Where(x => (string)x["body"]["ConsignmentReference"] == "CC1004").Select(x => (string)x["body"]["Status"]);
            // Cancelling returns the order to CollectionRequest after the PickingStarted sent when
            // it was opened.
            Assert.Equal(new[] { "PickingStarted", "CollectionRequest" }, cancelled);
        }

        [Fact]
        public async Task Notifications_ACollectionRequestOnTheSyncGatewayShowsAndOpensTheOrder()
        {
            (await Servers.PostAsync("/cnc-collection-requests/CC1001", null)).EnsureSuccessStatusCode();

            // The collection request was posted to the stub before Run, so it is already waiting
            // once the user has logged on.
            var screens = Run(Lines(Provision("CNC24"), Logon("alex"), "wait 3", "notification CC1001"));

            var order = After(After(screens, "* notification: Collection request Jo Bloggs is waiting for order CC1001"), "Order CC1001");
            Assert.Contains("Jo Bloggs", order);
            Assert.Contains(Received(), x => (string)x["path"] == "/consignment/cc/consignmentreference/CC1001");
        }

        [Fact]
        public void LogOff_FromTheMenu_AndAfterAMinuteWithoutATouchTheOrderInProgressIsCancelled()
        {
            // "wait 65" lets more than a minute pass without a touch while the order is being
            // picked.
            var screens = Run(Lines(Provision("CNC24"), Logon("alex"), "tap Menu", "tap Logoff",
                Logon("alex"), "tap CC1001", "tap Continue", "wait 65"));

            var loggedOff = After(After(screens, "Welcome Alex Morgan."), "[Username: ]");
            After(After(loggedOff, "=== Picking ==="), "[Username: ]");
            var updates = Received().Cast<JObject>().Where(x => (string)x["path"] == "/consignment/cc/update").Select(x => (string)x["body"]["Status"]);
            // After the idle logoff the order goes from PickingStarted back to New.
            Assert.Equal(new[] { "PickingStarted", "New" }, updates);
        }
    }
}
