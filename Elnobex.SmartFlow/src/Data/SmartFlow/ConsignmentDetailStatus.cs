namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// The stored value has the same as text but is kept separately for performance reasons.
    /// This is not the final / official status of the consignment at this site, if some detail are still outstanding
    /// and some are accepted then the result returned to the tracking is outstanding etc.
    /// Does not use partial as this id part order part complete, i.e. needs more tha 1 ...
    /// </summary>
    public enum ConsignmentDetailStatus
    {
       /// <summary>
       /// Numbering differs from ConsignmentStatus, so values are not interchangeable.
       /// </summary>
       Complete = 0,
        FullyRejected = 1,
        Outstanding = 2,
        PartiallyRejected = 3
    }
}
