/*
 * Writes a debug line and a warning line through an encrypting file logger inside a host session
 * with its own temporary app data directory, then reads Log.txt back and decrypts it.
 */
using System;
using System.IO;
using System.Linq;
using AndroidHost;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Logging.Droid;
using Xunit;

namespace Elnobex.Tests.Base
{
    public class LoggingTests
    {
        [Fact]
        public void LinesBelowInfoAreDroppedAndEncryptedLinesDecryptBack()
        {
            using var session = new HostSession(new HostOptions { AppDataDirectory = Path.Combine(Path.GetTempPath(), "elnobex-log-" + Guid.NewGuid()) });
            var logger = new LogFileLogger { UseEncryption = true };

            logger.LogMessage(LogLevel.Debug, "debug detail");
            logger.LogMessage(LogLevel.Warning, "paper low");
            // Flushing NLog makes sure the lines are on disk before the file is read.
            NLog.LogManager.Flush();

            string[] lines;
            // FileShare.ReadWrite lets the file open while the logger may still hold it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(Path.Combine(logger.LogFileFolderPath, "Log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                lines = reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            }
            // Exactly one line means the debug message was dropped; that line holds two
            // comma-separated Base64 fields, the encrypted text first.
            var parts = Assert.Single(lines).Trim().Split(',');
            Assert.DoesNotContain("paper", lines[0]);
            // The second field is decoded and passed as DecryptAes's third argument, along with
            // the logger's key.
            var text = Crypto.DecryptAes(Crypto.Base64Decode(parts[0]), "<log-file-key>", Crypto.Base64Decode(parts[1]));
            Assert.EndsWith("\tWARN\tpaper low", text);
        }
    }
}
