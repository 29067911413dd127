/*
 * Contract that turns one delivery note model into CPCL text for the note body, the signature
 * image and the footer.
 */
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote
{
    public interface IDeliveryNoteCpclBuilder
    {
        string BuildCpcl(DeliveryNoteModel model);

        string BuildSignatureImageCpcl(DeliveryNoteModel model);

        string BuildReceiptFooterCpcl(DeliveryNoteModel model);
    }
}
