namespace Elnobex.SmartFlow.Data.Tmc
{
    /// <summary>
    /// Consignment type codes as sent by the back office.
    /// </summary>
    public static class ConsignmentType
    {
        public const string Delivery = "D";
        public const string Collection = "C";
    }
}
