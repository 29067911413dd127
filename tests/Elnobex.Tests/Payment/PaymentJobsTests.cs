/*
 * Runs the payment module end to end through a host session that takes text commands and answers
 * with the screen as text. Start copies the example provider file into a temporary phone
 * directory, lets a test change the model first, and launches the payment app with its extras.
 * Send feeds commands, WaitFor polls until slower answers appear, and SavedModel reads what the
 * app wrote back to the provider file. Card tests also start local web servers for the payment
 * endpoints on a free port and count the requests those servers receive. Dispose ends the session
 * and deletes the temporary directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.Payment
{
    /// <summary>
    /// The payment module's jobs, run from its MainActivity on the phone stand-in, with SmartPOD's
    /// provider holding the example site visit.
    /// </summary>
    public class PaymentJobsTests : IDisposable
    {
        /// <summary>
        /// Id of the example site visit: it names the provider file and is sent as the DataId
        /// extra.
        /// </summary>
        private const string DataId = "SV1001";
        /// <summary>
        /// A new directory for each test instance, so tests never see each other's provider files
        /// or app data.
        /// </summary>
        private readonly string _phone = Path.Combine(Path.GetTempPath(), "payment-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by Start; the crash test disposes it and calls Start again to reopen the app over
        /// the same files.
        /// </summary>
        private HostSession _session;

        private string ProviderFile => Path.Combine(_phone, "providers", DataId + ".json");

        /// <summary>
        /// changeModel edits the parsed example before it is written, so each test changes only the
        /// fields it needs. A null dataId leaves the DataId extra out, which the error page test
        /// relies on. Returns the first screen the app shows.
        /// </summary>
        private string Start(Action<JObject> changeModel = null, string dataId = DataId)
        {
            var model = JObject.Parse(File.ReadAllText(ExampleFile()));
            changeModel?.Invoke(model);
            Directory.CreateDirectory(Path.GetDirectoryName(ProviderFile));
            File.WriteAllText(ProviderFile, model.ToString());
            _session = new HostSession(new HostOptions
            {
                AppDataDirectory = Path.Combine(_phone, "payment"),
                ProviderDirectory = Path.Combine(_phone, "providers")
            });
            // CallingApplication and CultureName are sent on every start, and the en-GB culture is
            // why amounts appear in pounds.
            var extras = new Dictionary<string, string> { ["CallingApplication"] = "SmartPOD", ["CultureName"] = "en-GB" };
            if (dataId != null)
                extras["DataId"] = dataId;
            return _session.Start("payment", extras);
        }

        /// <summary>
        /// Only the screen after the last command is returned, and the screens before it are
        /// dropped.
        /// </summary>
        private string Send(params string[] lines)
        {
            string screen = null;
            foreach (var line in lines)
                screen = _session.Send(line);
            return screen;
        }

        private JObject SavedModel() => JObject.Parse(File.ReadAllText(ProviderFile));

        /// <summary>
        /// Shows the screen until it holds the text: server answers and web pages arrive off the UI
        /// thread.
        /// </summary>
        private string WaitFor(string text)
        {
            var screen = _session.Send("show");
            // Up to 100 further reads spaced 100 ms apart, about ten seconds, before
            // Assert.Contains fails with the last screen.
            for (var i = 0; i < 100 && !screen.Contains(text); i++)
            {
                Thread.Sleep(100);
                screen = _session.Send("show");
            }
            Assert.Contains(text, screen);
            return screen;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is read back from the endpoint; the
            // listener is stopped so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The TMC and Worldpay stand-ins; with pays set, the test's own call makes the Worldpay
        /// stand-in take the payment.
        /// </summary>
        private static async Task<WebApplication> StartServers(int port, bool pays)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            // With the providers cleared, the server writes no log output during tests.
            builder.Logging.ClearProviders();
            var server = builder.Build();
            // Written as global::Payment because inside this namespace the bare name Payment
            // resolves to Elnobex.Tests.Payment.
            global::Payment.Map(server);
            await server.StartAsync();
            // This POST sets whether the next payment on the Worldpay endpoint succeeds, and
            // EnsureSuccessStatusCode makes a failed setup fail the test right here.
            using (var http = new HttpClient())
            {
                (await http.PostAsync($"http://127.0.0.1:{port}/worldpay/test/pays?value={pays}", null)).EnsureSuccessStatusCode();
            }
            return server;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a request matches when its Call is equal and the
        /// second argument appears in its body or its path. The journey id includes the port, which
        /// keeps other tests' entries in the shared request record out of the result.
        /// </summary>
        private static List<global::Payment.RecordedRequest> Requests(string call, string journeyId) =>
            global::Payment.ReceivedRequests.Where(r => r.Call == call && r.Body.Contains(journeyId) || r.Call == call && r.Path.Contains(journeyId)).ToList();

        private static string ExampleFile()
        {
            // Walks up from the test output directory until a parent holds the payment Android
            // project's example file, and throws if no parent does.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var file = Path.Combine(dir.FullName, "Elnobex.Mobile.Payment.Droid", "example", DataId + ".json");
                if (File.Exists(file))
                    return file;
            }
            throw new FileNotFoundException("The example provider file");
        }

        public void Dispose()
        {
            _session?.Dispose();
            // An IOException during the delete is ignored, so a file still held open cannot fail a
            // test that passed.
            try { Directory.Delete(_phone, true); } catch (IOException) { }
        }

        [Fact]
        public void Summary_ShowsLinesGroupsTaxAndTotalsInTheCulturesCurrency()
        {
            // The unchanged example model.
            var screen = Start();

            Assert.Contains("=== Site summary ===", screen);
            Assert.Contains("Delivered packaging", screen);
            Assert.Contains("Cylinder deposit", screen);
            Assert.Contains("£0.00 *", screen);
            Assert.Contains("Tax overview", screen);
            Assert.Contains("20%" + Environment.NewLine + "£21.00", screen);
            Assert.Contains("Total" + Environment.NewLine + "£126.00", screen);
            // In the screen text a button appears as its label in parentheses, followed by
            // disabled when it cannot be tapped; Complete is disabled until a payment is taken.
            Assert.Contains("(Cheque)", screen);
            Assert.Contains("(Complete) disabled", screen);
        }

        [Fact]
        public void Cash_AnUnderpaymentAsksForAClauseAndItsTextAndIsWrittenBack()
        {
            // With reference capture off, no wallet page follows the clause, so the app closes
            // right after the clause is confirmed.
            Start(m => m["CapturePaymentReference"] = false);

            // £100 paid against £126 due is an underpayment, so Complete leads to the clause page.
            Send("tap Cash", "type Amount 100", "tap Confirm", "tap Complete");
            var clause = Send("type Reason Customer paid short");
            Assert.Contains("The amount paid, £100.00, is less than the amount due, £126.00.", clause);
            // Confirm stays disabled after the reason is chosen, until the reason's required text
            // is typed.
            Assert.Contains("(Confirm) disabled", clause);
            var closed = Send("type Why did the customer pay short? Only had 100", "tap Confirm");

            Assert.Contains("app closed, result Ok", closed);
            var saved = SavedModel();
            Assert.Equal(100m, (decimal)saved["CashPayment"]["Amount"]);
            // C01 is the code stored for the reason chosen above.
            Assert.Equal("C01", (string)saved["PaymentClause"]["ClauseCode"]);
            Assert.Equal("Only had 100", (string)saved["PaymentClause"]["ClauseComment"]);
        }

        [Fact]
        public void Cash_MoreOverTheAmountDueThanTheLimitIsRefused()
        {
            Start();

            // 176.01 is £50.01 over the £126.00 due, one penny past the £50.00 limit.
            var screen = Send("tap Cash", "type Amount 176.01", "tap Confirm");

            Assert.Contains("The amount is more than £50.00 over the amount due.", screen);
            // A refused amount writes nothing back to the model.
            Assert.Null(SavedModel()["CashPayment"]);
        }

        [Fact]
        public void Cheque_TheChequesFieldsAreWrittenBack()
        {
            // Reference capture is off here too, so Complete closes the app without showing a
            // wallet page.
            Start(m => m["CapturePaymentReference"] = false);

            var form = Send("tap Cheque", "type Pay name Elnobex Gas Ltd", "type Amount in figures 126.00");
            // Confirm stays disabled while only some of the cheque's fields are filled in.
            Assert.Contains("(Confirm) disabled", form);
            Send("type Amount in words One hundred and twenty six pounds", "type Customer account number AC-9", "type Date of cheque 12/12/2026", "tap Confirm");
            var closed = Send("tap Complete");

            Assert.Contains("app closed, result Ok", closed);
            var cheque = SavedModel()["ChequePayment"];
            Assert.Equal(126m, (decimal)cheque["Amount"]);
            Assert.Equal("Elnobex Gas Ltd", (string)cheque["PayName"]);
            Assert.Equal("One hundred and twenty six pounds", (string)cheque["AmountInWords"]);
            Assert.Equal("AC-9", (string)cheque["AccountReferenceNumber"]);
            Assert.Equal(new DateTime(2026, 12, 12), (DateTime)cheque["PaymentDate"]);
        }

        [Fact]
        public async Task Card_TheUnpaidAnswerShowsTheFailureAndRetryAsksTmcAgain()
        {
            // The port also forms the journey id, so this test's requests can be told apart in the
            // shared request record.
            var port = FreePort();
            // pays false makes the server refuse the payment when Pay is tapped.
            var server = await StartServers(port, pays: false);
            try
            {
                var journeyId = "J-" + port;
                Start(m =>
                {
                    m["TmcUrl"] = $"http://127.0.0.1:{port}/tmcpayments/v1";
                    m["JourneyId"] = journeyId;
                    m["UsePaymentTokens"] = false;
                });

                Send("tap Card");
                WaitFor("Payment CP");
                // The first tap must have sent exactly one create request for this journey.
                var request = Assert.Single(Requests("createCardPaymentRequest", journeyId));
                // The header is compared with a fixed Basic value, so any change in the
                // credentials sent from the model shows up here.
                Assert.Equal("Basic ZHJpdmVyMTpzZWNyZXQ=", request.Authorization);
                // The amount requested is the full £126 total.
                Assert.Equal(126m, (decimal)JObject.Parse(request.Body)["amountToPay"]);

                Send("tap Pay");
                WaitFor("The card payment was refused.");
                // Retry sends a second create request, making two in all, while nothing is
                // recorded as paid.
                Send("tap Retry");
                WaitFor("Payment CP");

                Assert.Equal(2, Requests("createCardPaymentRequest", journeyId).Count);
                Assert.Equal(0m, (decimal)SavedModel()["CardPaid"]);
            }
            finally
            {
                await server.StopAsync();
            }
        }

        /// <summary>
        /// The first run pays and records the result URL that the app sent for validation, along
        /// with the saved transaction id. The session and the server are then stopped, and the app
        /// restarts with that state in AppStateJson.
        /// </summary>
        [Fact]
        public async Task Card_AfterACrashRetryValidatesTheStoredResultUrlInsteadOfChargingAgain()
        {
            var port = FreePort();
            var journeyId = "J-" + port;
            // The same changes are applied to both runs, so the restarted app uses the same port
            // and journey.
            Action<JObject> model = m =>
            {
                m["TmcUrl"] = $"http://127.0.0.1:{port}/tmcpayments/v1";
                m["JourneyId"] = journeyId;
                m["UsePaymentTokens"] = false;
            };
            var server = await StartServers(port, pays: true);
            Start(model);
            Send("tap Card");
            WaitFor("Payment CP");
            Send("tap Pay");
            WaitFor("Transaction complete");
            // The validation request is found by orderKey, which appears in the URL the request
            // carries; its url field is the URL to validate again later.
            var resultUrl = (string)JObject.Parse(Assert.Single(Requests("validateCardPaymentSuccessUrl", "orderKey")).Body)["url"];
            var reference = (string)SavedModel()["TransactionId"];
            // This ends the first run, and the provider file stays on disk for the second start.
            _session.Dispose();
            await server.StopAsync();

            // As the app saved it when the payment page returned, before TMC answered.
            Start(m =>
            {
                model(m);
                // The stored state holds the earlier reference, amount and result URL for the app
                // to pick up on start.
                m["AppStateJson"] = new JObject { ["CardPaymentReferenceId"] = reference, ["CardPaymentAmount"] = 126m, ["WorldpayResultUrlToValidate"] = resultUrl }.ToString();
            });
            // The server is stopped at this point, so validating the stored URL cannot succeed.
            WaitFor("The card payment could not be checked.");
            // Started again with pays false: a new charge would be refused, so reaching
            // Transaction complete shows that Retry only validated the stored URL.
            server = await StartServers(port, pays: false);
            try
            {
                Send("tap Retry");
                WaitFor("Transaction complete");
                Assert.Contains("app closed, result Ok", Send("tap Confirm"));

                // There is still only the one create request from the first run.
                Assert.Single(Requests("createCardPaymentRequest", journeyId));
                var saved = SavedModel();
                Assert.Equal(126m, (decimal)saved["CardPaid"]);
                Assert.Equal(reference, (string)saved["TransactionId"]);
            }
            finally
            {
                await server.StopAsync();
            }
        }

        [Fact]
        public void CannotPay_TheReasonChosenIsWrittenBack()
        {
            Start();

            // Choosing cannot pay with a reason and a reference returns to the summary with £0.00
            // left due.
            var summary = Send("tap Cannot pay", "type Reason Customer not present", "type Reference 55501", "tap Complete");
            Assert.Contains("Balance due" + Environment.NewLine + "£0.00", summary);
            var closed = Send("tap Complete");

            Assert.Contains("app closed, result Ok", closed);
            var saved = SavedModel();
            Assert.Equal("C03", (string)saved["CannotPayClauseCode"]);
            Assert.Equal("55501", (string)saved["CannotPayPin"]);
            // The partial amount is written back as zero.
            Assert.Equal(0m, (decimal)saved["PartialPayAmount"]);
        }

        [Fact]
        public void RecordWallet_TheWalletNumberIsTheCashPaymentsReference()
        {
            Start();

            // Paying the full £126 in cash with reference capture left as the example sets it
            // leads to the wallet number page.
            var wallet = Send("tap Cash", "type Amount 126", "tap Confirm", "tap Complete");
            Assert.Contains("=== Wallet number ===", wallet);
            var closed = Send("type Wallet number W-555", "tap Confirm");

            Assert.Contains("app closed, result Ok", closed);
            Assert.Equal("W-555", (string)SavedModel()["CashPayment"]["PaymentReferenceNumber"]);
        }

        [Fact]
        public void ErrorPage_IsShownWithoutADataId()
        {
            // A null dataId leaves the DataId extra out of the launch.
            var screen = Start(dataId: null);

            Assert.Contains("The payment module was started without a calling application or data id.", screen);
            // Exit still closes the app with result Ok.
            Assert.Contains("app closed, result Ok", Send("tap Exit"));
        }
    }
}
