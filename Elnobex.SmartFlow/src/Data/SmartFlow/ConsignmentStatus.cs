namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// The stored value has the same as text but is kept separately for performance reasons.
    /// </summary>
    public enum ConsignmentStatus
    {
        /// <summary>
        /// Complete is 2, not 0; ConsignmentDetailStatus uses 0 for Complete, so the two must not
        /// be cast to each other.
        /// </summary>
        Outstanding = 0,
        Refused = 1,
        Complete = 2, 
        Partial = 3
    }
}
