using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AndroidHost;
using Elnobex.Mobile.Printing.Droid;
using Elnobex.Mobile.Printing.Models;
using Newtonsoft.Json;
using Xunit;

namespace Elnobex.Tests.Printing
{
    /// <summary>
    /// The printing module as SmartPOD starts it, on the phone stand-in: its provider folder holds one
    /// printing model per DataId and its Bluetooth printer writes what it receives to a file.
    /// </summary>
    public sealed class PrintingJobTests : IDisposable
    {
        /// <summary>
        /// The tests rely on the host treating this address as paired and reachable, ...:66 as
        /// paired but unreachable, and AA:BB:CC:DD:EE:FF as not paired.
        /// </summary>
        private const string PrinterAddress = "00:11:22:33:44:55";

        // A 12 x 2 PNG: black pixels at (0,0), (1,1) and x = 10..11 on both rows, the rest transparent.
        private const string SignaturePng = "iVBORw0KGgoAAAANSUhEUgAAAAwAAAACCAYAAABsfz2XAAAAGUlEQVR42mNgYGD4DwQMhDBIHRjDOMRqAADTKTvFiDT7MwAAAABJRU5ErkJggg==";

        /// <summary>
        /// Used as the printing model's Data string, the JSON text of a Brarevo delivery receipt.
        /// </summary>
        private const string Receipt = "{\"Receipts\":[{\"ReceiptTitle\":\"Delivery Receipt\",\"ReceiptReference\":\"DR-000123\",\"ReceiptDateTime\":\"2024-03-05T14:30:00Z\","
            + "\"Depot\":{\"Name\":\"Brarevo Depot\"},\"Site\":{\"Name\":\"Corner Shop\",\"Address1\":\"2 High Street\"},"
            + "\"LineItemGroups\":[{\"LineItems\":[{\"Name\":\"P-100\",\"Description\":\"Lager keg 50 litre\",\"Units\":\"Keg\",\"ActualQty\":2},"
            + "{\"Name\":\"P-200\",\"Description\":\"Cider 500ml bottle\",\"Units\":\"Case\",\"ActualQty\":12}],\"TotalActualQty\":14}],\"Signatory\":\"J. Smith\"}]}";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "elnobex-printing-" + Guid.NewGuid().ToString("N"));
        private readonly HostSession _phone;

        public PrintingJobTests()
        {
            Directory.CreateDirectory(Providers);
            _phone = new HostSession(new HostOptions { AppDataDirectory = Path.Combine(_folder, "phone"), ProviderDirectory = Providers, PrinterOutputFile = PrinterFile });
            // On the phone each start is a new process; here the app's static container is dropped instead.
            typeof(MainActivity).GetField("_container", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private string Providers => Path.Combine(_folder, "providers");

        private string PrinterFile => Path.Combine(_folder, "printer.out");

        private string Printed => File.ReadAllText(PrinterFile);

        public void Dispose()
        {
            _phone.Dispose();
            Directory.Delete(_folder, true);
        }

        private void Provide(string dataId, string printerAddress, string instance, string data)
        {
            // Every test uses the same layout name. Only the instance and the data differ.
            var model = new PrintingModel { PrinterAddress = printerAddress, PrinterCultureName = "en_GB", Instance = instance, Layout = "DeliveryReceipt", Data = data };
            File.WriteAllText(Path.Combine(Providers, dataId + ".json"), JsonConvert.SerializeObject(model));
        }

        private PrintingModel Provided(string dataId)
        {
            return JsonConvert.DeserializeObject<PrintingModel>(File.ReadAllText(Path.Combine(Providers, dataId + ".json")));
        }

        private string Start(string dataId, bool pairDevice = false, string callingApplication = "SmartPOD")
        {
            return _phone.Start("printing", new Dictionary<string, string>
            {
                ["CallingApplication"] = callingApplication,
                ["DataId"] = dataId,
                ["CultureName"] = "en-GB",
                ["ReceiptCultureName"] = "en",
                ["PairDevice"] = pairDevice ? "true" : "false"
            });
        }

        private static string Lines(params string[] lines) => string.Join("\r\n", lines) + "\r\n";

        [Fact]
        public void PairingListsThePairedPrinterAndWritesTheChosenAddressBackToSmartPod()
        {
            // The printer address starts empty. Pairing has to write the chosen address back into
            // the provider file.
            Provide("visit-1", string.Empty, "Brarevo", Receipt);

            var screen = Start("visit-1", pairDevice: true);
            Assert.Contains("=== Find Printers ===", screen);
            Assert.Contains(PrinterAddress, screen);

            _phone.Send("tap Printer");
            screen = _phone.Send("tap Connect");

            Assert.Contains("Specified printer is already paired.", screen);
            Assert.Equal(PrinterAddress, Provided("visit-1").PrinterAddress);
        }

        [Fact]
        public void TestPrintSendsTheCpclTestLabelToThePairedPrinter()
        {
            Provide("visit-2", string.Empty, "Brarevo", Receipt);
            Start("visit-2", pairDevice: true);
            _phone.Send("tap Printer");
            _phone.Send("tap Connect");

            var screen = _phone.Send("tap Yes");

            Assert.Contains("Test printing is successfully completed.", screen);
            // Equal, not Contains: the test label is the only thing sent to the printer.
            Assert.Equal(Lines(
                "! 0 200 200 210 1",
                "TEXT 4 0 35 20 *********************************************",
                "TEXT 4 0 300 60 Test Print ök",
                "TEXT 4 0 35 110 *********************************************",
                "PRINT"), Printed);
            Assert.Contains("app closed, result Ok", _phone.Send("tap Continue"));
        }

        [Fact]
        public void PrintsTheTorbenorDeliveryNoteWithItsSignatureAndFooter()
        {
            var note = new
            {
                ArrivalDateTime = "2024-03-05T14:30:00Z",
                SoldToNumber = "100200",
                CustomerName = "Harbour Cafe",
                DeliveryItems = new
                {
                    Products = new[] { new { MaterialNumber = "MAT-001", Description = "Cola 330ml can x 24", PlannedQty = 10, ActualQty = 10, PriceStr = "120.00", TaxPercentageStr = "20%" } },
                    ProductsSubTotalStr = "120.00",
                    GroupTotalStr = "120.00"
                },
                TaxOverview = new { TaxOverviewLineItems = new[] { new { TaxPercentageStr = "20%", SummedLinePrice = 120.0, TaxAmount = 24.0 } }, Total = 24.0 },
                TotalToPayStr = "144.00",
                PaymentReceivedStr = "144.00",
                PaymentMethod = "Card",
                SignatureImageBase64 = SignaturePng,
                Signatory = "A. Harbour",
                ShowPricingInformation = true
            };
            Provide("visit-3", PrinterAddress, "Torbenor", JsonConvert.SerializeObject(note));

            var screen = Start("visit-3");

            Assert.Contains("Printing is successfully completed.", screen);
            var printed = Printed;
            // Split gives one more piece than there are separators, so this counts exactly three
            // BEGIN-PAGE commands.
            Assert.Equal(3, printed.Split("! U1 BEGIN-PAGE").Length - 1);
            Assert.Contains(Lines(
                "   MAT-001        Cola 330ml can x 24                    ",
                "                     10          10                   120.00   20%",
                "                                     Subtotal         120.00      "), printed);
            Assert.Contains(Lines("   Total to pay                                       144.00      "), printed);
            Assert.Contains(Lines("EG 2 2 0 0 80304030", "PRINT"), printed);
            Assert.Contains(Lines("   A. Harbour"), printed);
            Assert.Contains("This receipt is not an invoice.", printed);
        }

        [Fact]
        public void PrintsTheBrarevoReceiptForTheCapitalisedInstanceName()
        {
            // The instance name is given capitalised, as SmartPOD sends it.
            Provide("visit-4", PrinterAddress, "Brarevo", Receipt);

            var screen = Start("visit-4");

            Assert.Contains("Printing is successfully completed.", screen);
            Assert.Contains(Lines(
                "   PRODUCT   DESCRIPTION                               UNITS   QTY",
                "   P-100     Lager keg 50 litre                        Keg       2",
                "   P-200     Cider 500ml bottle                        Case     12",
                "! U1 SETBOLD 2",
                "                                                       TOTAL    14"), Printed);
            Assert.Contains("app closed, result Ok", _phone.Send("tap Continue"));
        }

        [Fact]
        public void AnotherCallingApplicationGetsTheErrorPageWhichClosesTheModule()
        {
            Provide("visit-5", PrinterAddress, "Brarevo", Receipt);

            var screen = Start("visit-5", callingApplication: "SomeOtherApp");

            Assert.Contains("=== Error ===", screen);
            Assert.Contains("app closed, result Ok", _phone.Send("tap Exit"));
            // The error page is reached before anything is sent, so the output file never appears.
            Assert.False(File.Exists(PrinterFile));
        }

        [Fact]
        public void ADataIdThatSmartPodDoesNotHoldGetsTheErrorPage()
        {
            // No provider file exists for this id.
            var screen = Start("no-such-visit");

            Assert.Contains("=== Error ===", screen);
            Assert.Contains("This action is not supported from the current position.", screen);
        }

        [Fact]
        public void APrinterThatIsNotPairedFailsThePrintWithItsReasonAndARetry()
        {
            Provide("visit-6", "AA:BB:CC:DD:EE:FF", "Brarevo", Receipt);

            var screen = Start("visit-6");
            Assert.Contains("Selected printer is not paired.", screen);

            screen = _phone.Send("tap Ok");

            Assert.Contains("=== Printing Failed ===", screen);
            Assert.Contains("(Retry)", screen);
            Assert.False(File.Exists(PrinterFile));
        }

        [Fact]
        public void APairedPrinterThatIsSwitchedOffFailsThePrintAsUnreachableWithARetry()
        {
            Provide("visit-8", "00:11:22:33:44:66", "Brarevo", Receipt);

            var screen = Start("visit-8");
            Assert.Contains("Unable to connect with device.", screen);

            screen = _phone.Send("tap Ok");

            Assert.Contains("=== Printing Failed ===", screen);
            Assert.Contains("Unable to connect with device.", screen);
            Assert.Contains("(Retry)", screen);
            Assert.False(File.Exists(PrinterFile));
        }

        [Fact]
        public void AnInstanceWithNoPrintLayoutFailsTheReceipt()
        {
            // An instance with no print layout fails without sending anything to the printer.
            Provide("visit-7", PrinterAddress, "Acme", Receipt);

            var screen = Start("visit-7");

            Assert.Contains("Printing is not supported in the current instance.", screen);
            Assert.False(File.Exists(PrinterFile));
        }
    }
}
