/*
 * Loads a PrintingModel by data id and saves one under an id, with the save reporting success as a
 * boolean.
 */
using Elnobex.Mobile.Printing.Models;

namespace Elnobex.Mobile.Printing
{
    public interface IPrintingDataProvider
    {
        PrintingModel GetPrintingModel(string dataId);

        bool SavePrintingModel(string dataId, PrintingModel printingModel);
    }
}
