namespace Elnobex.SmartFlow.Senders
{
    /// <summary>
    /// Names of the timed events the senders log.
    /// </summary>
    public static class LoggingPhrases
    {
        public const string Processing = "Processing";
    }
}
