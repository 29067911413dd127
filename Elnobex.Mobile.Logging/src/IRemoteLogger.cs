/*
 * Contract for the remote logger resolved from DependencyService. Its event properties are
 * string-valued, so Logger converts them before sending.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Logging
{
    public interface IRemoteLogger
    {
        void LogEvent(string text);

        void LogEvent(string text, Dictionary<string, string> properties);

        Task LogEventAsync(string text);

        Task LogEventAsync(string text, Dictionary<string, string> properties);

        void LogException(Exception exception);

        Task LogExceptionAsync(Exception exception);
    }
}
