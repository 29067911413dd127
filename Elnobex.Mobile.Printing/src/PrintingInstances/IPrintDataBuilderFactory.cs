/*
 * Picks a print data builder by instance name. SupportedInstances holds the known instance names
 * as lowercase constants.
 */
namespace Elnobex.Mobile.Printing.PrintingInstances
{
    public interface IPrintDataBuilderFactory
    {
        IPrintDataBuilder GetPrintDataBuilder(string instanceName);
    }

    public static class SupportedInstances
    {
        public const string Torbenor = "torbenor";
        public const string Brarevo = "brarevo";
    }
}
