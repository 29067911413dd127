/*
 * Contract that turns a raw data string into a list of strings to print.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing
{
    public interface IPrintDataBuilder
    {
        IList<string> BuildPrintData(string rawData);
    }
}
