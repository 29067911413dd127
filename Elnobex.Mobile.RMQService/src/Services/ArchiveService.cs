/*
 * Writes a rejected queue message to an encrypted file in a per-day folder, with ArchiveMessage as
 * the serialised form. Messages with no URL, or a URL ending in /trackedEvents, are skipped. Each
 * remaining message becomes indented JSON holding its URL, method, auth token and UTF-8 content.
 * That JSON is encrypted with the file logger's key and appended under external storage.
 */
using System;
using System.IO;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.Logging;
using Newtonsoft.Json;

namespace Elnobex.Mobile.RMQService.Services
{
    public class ArchiveMessage
    {
        public string Url { get; set; }
        public string Method { get; set; }
        public string BasicAuthToken { get; set; }
        public string Content { get; set; }
        public ArchiveMessage() { }
    }

    public class ArchiveService : IArchiveService
    {
        private const string TrackedEventUrlPart = "/trackedEvents";
        private const string ArchiveFolderName = "RestQueueArchive";

        private readonly IFileLogger _fileLogger;
        private readonly IFileHandler _fileHandler;

        public ArchiveService(IFileLogger fileLogger, IFileHandler fileHandler)
        {
            _fileLogger = fileLogger;
            _fileHandler = fileHandler;
        }

        public void ArchiveMessage(IRmqMessage message, string authToken)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            if (authToken == null)
            {
                throw new ArgumentNullException(nameof(authToken));
            }

            // Skipped messages return without error, so the processor still removes them from the
            // queue.
            if (string.IsNullOrWhiteSpace(message.Url) || message.Url.EndsWith(TrackedEventUrlPart))
            {
                return;
            }

            var archiveMessage = new ArchiveMessage
            {
                Url = message.Url,
                Method = message.Method.ToString(),
                BasicAuthToken = authToken,
                Content = message.Content == null ? null : System.Text.Encoding.UTF8.GetString(message.Content)
            };
            var archiveText = JsonConvert.SerializeObject(archiveMessage, Formatting.Indented);
            var encryptedArchiveText = _fileLogger.EncryptWithLogFileKey(archiveText);

            var archivePath = _fileHandler.GetExternalDirectoryPath(ArchiveFolderName);
            // A single read of local time names both the folder and the file. A message archived
            // at 14:05:09 goes to <day>/<day>-14-05-09.txt, and two in the same second append to
            // the same file.
            var currentTime = DateTime.Now;
            var dateFolder = currentTime.ToString("yyyy-MM-dd");
            var subPath = Path.Combine(archivePath, dateFolder);
            var fileName = currentTime.ToString("yyyy-MM-dd-HH-mm-ss") + ".txt";

            // Creates the day's folder on the first archive of that day.
            if (!Directory.Exists(subPath))
            {
                Directory.CreateDirectory(subPath);
            }

            _fileHandler.AppendTextFile(Path.Combine(subPath, fileName), encryptedArchiveText);
        }
    }
}
