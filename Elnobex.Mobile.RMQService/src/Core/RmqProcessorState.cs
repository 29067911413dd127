namespace Elnobex.Mobile.RMQService.Core
{
    /// <summary>
    ///     This enum describe the different states in which the RMQ processor could exist.
    /// </summary>
    public enum RmqProcessorState
    {
        /// <summary>
        /// State before the processor has run.
        /// </summary>
        None,
        Busy,
        Idle,
        Stopping,
        Stopped
    }
}
