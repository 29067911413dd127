/*
 * Turns the JSON receipt data for the Brarevo instance into the CPCL jobs to print, one string per
 * printed part, in print order. The JSON is read into a ReceiptModel, and each receipt is passed
 * to the receipt CPCL builder resolved from the container.
 */
using System.Collections.Generic;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt;
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo
{
    public class BrarevoPrintDataBuilder : IPrintDataBuilder
    {
        /// <summary>
        /// Returns an empty list for blank input. Otherwise each receipt gives its page, then its
        /// signature page when there is one, then a footer page.
        /// </summary>
        public IList<string> BuildPrintData(string rawData)
        {
            var printData = new List<string>();

            if (string.IsNullOrWhiteSpace(rawData))
                return printData;

            // Dates are read as ISO text and converted to local time, so printed times follow the
            // phone's time zone. The JSON must contain Receipts for the loop below.
            var receiptModel = JsonConvert.DeserializeObject<ReceiptModel>(rawData, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            var receiptCpclBuilder = IoC.ServiceLocator.Resolve<IReceiptCpclBuilder>();

            foreach (var receiptData in receiptModel.Receipts)
            {
                printData.Add(receiptCpclBuilder.BuildCpcl(receiptData));

                var signatureImageCpcl = receiptCpclBuilder.BuildSignatureImageCpcl(receiptData);
                if (!string.IsNullOrWhiteSpace(signatureImageCpcl))
                {
                    printData.Add(signatureImageCpcl);
                }

                // For example, two receipts with only the first one signed give five strings:
                // receipt, signature, footer, receipt, footer.
                printData.Add(receiptCpclBuilder.BuildReceiptFooterCpcl());
            }

            return printData;
        }
    }
}
