namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// Not directly a NewM one, but used as part of the workflow to be generic to Order or OrderDetail level
    /// I.E. when processing at OrderDetail refused becomes NoDelivery or FullDelivery when processing at Order and
    /// otherwise would be outstanding
    /// 
    /// Note the actual _value_ should match that used by RWS when added to activity result data.
    /// </summary>
    public enum DeliveryStatus
    {
        /// <summary>
        /// Values must match those used by RWS in activity result data.
        /// </summary>
        FullDelivery = 0,
        PartDelivery = 1,
        NoDelivery = 2
    }
}
