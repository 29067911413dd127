/*
 * Six levels, each followed by aliases that share its value.
 */
namespace Elnobex.Mobile.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        /// <summary>
        /// Aliases share a value, so, for example, Critical and Fatal are equal in comparisons and
        /// switch statements.
        /// </summary>
        Verbose = Trace,
        DEBUG = Debug,
        Inform = Info,
        INFO = Info,
        Information = Info,
        Status = Info,
        Warning = Warn,
        ERROR = Error,
        Critical = Fatal,
        CRITICAL = Fatal
    }
}
