/*
 * Writes formatted log lines to a rolling file through NLog, in a folder that a platform subclass
 * supplies. The constructor replaces the global NLog configuration with a single file target.
 * LogMessage builds each line as UTC timestamp, tab, upper-case level, tab, optional source file
 * name, then the message. When UseEncryption is set, it encrypts each line before writing. The
 * other logging methods all route through LogMessage.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Elnobex.Mobile.Logging
{
    public abstract class FileLoggerBase : IFileLogger
    {
        /// <summary>
        /// nameof gives the literal "Logger", and every instance gets the NLog logger registered
        /// under that name.
        /// </summary>
        private const string LoggerName = nameof(Logger);
        public const string LoggerLayout = "${message}";

        private readonly NLog.Logger _logger;

        protected abstract string GetLogFileFolderPath();

        public bool UseEncryption { get; set; }

        /// <summary>
        /// The constructor assigns LogManager.Configuration, so each new instance discards any
        /// targets added earlier, including those from AddTarget. It calls the abstract folder
        /// getter, so overrides run before the derived constructor body and must not rely on state
        /// it sets.
        /// </summary>
        protected FileLoggerBase()
        {
            var config = new LoggingConfiguration();

            // Once the file passes 2,000,000 bytes it is archived, with at most 10 archives kept
            // under rolling numbering.
            var fileTarget = new FileTarget()
            {
                FileName = Path.Combine(LogFileFolderPath, "Log.txt"),
                Layout = LoggerLayout,
                ArchiveAboveSize = 2000000,
                MaxArchiveFiles = 10,
                ArchiveNumbering = ArchiveNumberingMode.Rolling,
            };

            config.AddTarget("file", fileTarget);

            // The minimum level is Info, so Trace and Debug lines never reach the file target.
            var rule = new LoggingRule("*", NLog.LogLevel.Info, fileTarget);
            config.LoggingRules.Add(rule);

            NLog.LogManager.Configuration = config;

            _logger = NLog.LogManager.GetLogger(LoggerName);
        }

        public string LogFileFolderPath => GetLogFileFolderPath();

        /// <summary>
        /// This edits the live configuration instead of replacing it, and the reconfigure call
        /// makes _logger start using the new target.
        /// </summary>
        public void AddTarget(Target target, LoggingRule loggingRule)
        {
            var config = NLog.LogManager.Configuration;
            config.AddTarget(target);
            config.LoggingRules.Add(loggingRule);
            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Pass filepath from [CallerFilePath]
        /// </summary>
        /// <param name="level"></param>
        /// <param name="message"></param>
        /// <param name="filename"></param>
        /// <param name="args"></param>
        public void LogMessage(LogLevel level, string message, string filename = "", params object[] args)
        {
            var timestamp = DateTimeOffset.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff z");

            // For a CallerFilePath such as a full Windows-style path ending in "\Foo.cs", this
            // keeps only "Foo.cs".
            var processedFileName = FileUtils.GetFileNameFromPath(filename);
           
            var logtext = new StringBuilder();
            logtext.Append(timestamp);
            logtext.Append("\t");
            logtext.Append(level.ToString().ToUpperInvariant());
            logtext.Append("\t");

            if (!string.IsNullOrEmpty(processedFileName))
            {
                logtext.Append(processedFileName);
                logtext.Append(" - ");
            }

            logtext.Append(PrepareMessageText(message, args));

            var logString = logtext.ToString();

            // The written line then has the form "<base64 ciphertext>,<base64 salt>". The
            // timestamp and level are inside the ciphertext, so they cannot be read from the file.
            if (UseEncryption)
            {
                logString = EncryptWithLogFileKey(logString);
            }
            
            switch (level)
            {
                case LogLevel.Trace:
                    _logger.Trace(logString);
                    break;
                case LogLevel.Debug:
                    _logger.Debug(logString);
                    break;
                case LogLevel.Info:
                    _logger.Info(logString);
                    break;
                case LogLevel.Warn:
                    _logger.Warn(logString);
                    break;
                case LogLevel.Error:
                    _logger.Error(logString);
                    break;
                case LogLevel.Fatal:
                    _logger.Fatal(logString);
                    break;
            }
        }

        public string EncryptWithLogFileKey(string plainText)
        {
            const string key = "<log-file-key>";

            // Each line gets a new 16-byte random salt, so two identical messages produce
            // different output.
            var salt = Crypto.CreateSalt(16);
            var data = Crypto.EncryptAes(plainText, key, salt);

            var encodedData = Crypto.Base64Encode(data);
            var encodedSalt = Crypto.Base64Encode(salt);

            return $"{encodedData},{encodedSalt}";
        }

        /// <summary>
        /// Messages without args are returned as given, so literal braces in plain text do not
        /// cause a format error.
        /// </summary>
        private static string PrepareMessageText(string message, object[] args)
        {
            if (args == null || !args.Any())
            {
                return message;
            }
            return string.Format(message, args);
        }

        public void LogException(LogLevel level, Exception ex)
        {
            // ex.ToString() includes the exception type, message and stack trace.
            LogMessage(level, ex.ToString());
        }

        public void LogEvent(string text)
        {
            LogMessage(LogLevel.Info, text);
        }

        /// <summary>
        /// Each property is appended as "\tkey: value", so text "Login" with {user: 5} becomes
        /// "Login\tuser: 5". properties must not be null.
        /// </summary>
        public void LogEvent(string text, Dictionary<string, object> properties)
        {
            var textToLog = new StringBuilder(text);

            foreach (var key in properties.Keys)
            {
                textToLog.Append($"\t{key}: {properties[key]}");
            }

            LogMessage(LogLevel.Info, textToLog.ToString());
        }
    }
}
