/*
 * Contract for the file-writing logger, matching the public members of FileLoggerBase. Logger
 * forwards its file output and encryption calls to it.
 */
using System;
using System.Collections.Generic;
using NLog.Config;
using NLog.Targets;

namespace Elnobex.Mobile.Logging
{
    public interface IFileLogger
    {
        bool UseEncryption { get; set; }

        void AddTarget(Target target, LoggingRule loggingRule);
        void LogMessage(LogLevel level, string message, string filename = "", params object[] args);
        void LogException(LogLevel level, Exception ex);
        void LogEvent(string text);
        void LogEvent(string text, Dictionary<string, object> properties);

        string EncryptWithLogFileKey(string plainText);
    }
}
