using System.Runtime.CompilerServices;

namespace Elnobex.Mobile.Logging
{
    /// <summary>
    /// Trace lines that name the calling method, e.g. "RestoreState" or "RestoreState - Setting
    /// Default Page".
    /// </summary>
    public static class LoggerExtensions
    {
        public static void LogTraceMessage(this ILogger logger, string text = null, [CallerMemberName] string memberName = "")
        {
            logger.LogMessage(LogLevel.Trace, string.IsNullOrEmpty(text) ? memberName : $"{memberName} - {text}");
        }

        public static void LogMethodEntry(this ILogger logger, [CallerMemberName] string memberName = "")
        {
            logger.LogMessage(LogLevel.Trace, $"{memberName} entered");
        }
    }
}
