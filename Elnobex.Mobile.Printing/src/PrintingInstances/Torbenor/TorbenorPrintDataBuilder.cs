/*
 * Turns a JSON delivery-note payload into a list of CPCL page strings. ISO dates in the payload
 * are converted to local time during deserialization. The note body page is always added, while
 * the signature and footer pages are added only when their builders return non-blank text. Empty
 * or whitespace input returns an empty list without resolving the builder.
 */
using System.Collections.Generic;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor
{
    public class TorbenorPrintDataBuilder : IPrintDataBuilder
    {
        public IList<string> BuildPrintData(string rawData)
        {
            var printData = new List<string>();

            if (string.IsNullOrWhiteSpace(rawData))
                return printData;

            var deliveryNoteModel = JsonConvert.DeserializeObject<DeliveryNoteModel>(rawData, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });

            // The builder is resolved from the service locator on each call, not injected through
            // a constructor.
            var deliveryNoteCpclBuilder = IoC.ServiceLocator.Resolve<IDeliveryNoteCpclBuilder>();

            var deliveryNoteCpcl = deliveryNoteCpclBuilder.BuildCpcl(deliveryNoteModel);
            printData.Add(deliveryNoteCpcl);

            var signatureImageCpcl = deliveryNoteCpclBuilder.BuildSignatureImageCpcl(deliveryNoteModel);
            if (!string.IsNullOrWhiteSpace(signatureImageCpcl))
            {
                printData.Add(signatureImageCpcl);
            }

            // The footer is built from the model and follows the signature page, so the list order
            // is body, signature, footer.
            var receiptFooterCpcl = deliveryNoteCpclBuilder.BuildReceiptFooterCpcl(deliveryNoteModel);
            if (!string.IsNullOrWhiteSpace(receiptFooterCpcl))
            {
                printData.Add(receiptFooterCpcl);
            }

            return printData;
        }
    }
}
