namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// One row of a summary list, already formatted for display.
    /// </summary>
    public class SummaryLine
    {
        public string Qty { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
    }
}
