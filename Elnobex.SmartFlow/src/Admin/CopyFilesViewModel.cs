/*
 * Takes a problem description from the user, then packs files from the application directory into
 * a timestamped zip in the external directory. The copy command runs ExecuteCopyAsync. It requires
 * at least three words, then calls CreateZipFileAsync, which logs app info, builds the archive on
 * a background task and offers a retry on failure, and finally pops the page. CreateZipFile gets
 * its paths from GetFilesBySearchPatterns and streams each file into its own entry.
 * HaveFilesBeenCopied carries each attempt's outcome from the background work to the retry loop.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Admin
{
    public class CopyFilesViewModel : ViewModelBase
    {
        private readonly IFileHandler _fileHandler;
        private readonly IAppInfoHelper _appInfoHelper;
        private readonly string _fileName;
        private readonly string _fileSearchPattern;
        /// <summary>
        /// Set true only after an archive is fully written and false when an attempt throws; the
        /// retry loop reads it to decide whether to stop.
        /// </summary>
        private bool _haveFilesBeenCopied;
        public CopyFilesViewModel(ViewModelParameter parms, IFileHandler fileHandler, IAppInfoHelper appInfoHelper, string fileName, string fileSearchPattern) : base(parms)
        {
            _fileHandler = fileHandler;
            _appInfoHelper = appInfoHelper;

            Title = string.Format(Strings.CopyFiles, fileName);

            CopyCommand = new Command(async () =>
            {
                await ExecuteCopyAsync();
            });

            HaveFilesBeenCopied = false;

            _fileName = fileName;
            _fileSearchPattern = fileSearchPattern;
        }

        public string ProblemDescription { get; set; }

        public bool HaveFilesBeenCopied
        {
            get => _haveFilesBeenCopied;
            set => SetProperty(ref _haveFilesBeenCopied, value);
        }

        public ICommand CopyCommand { get; private set; }

        public async Task ExecuteCopyAsync()
        {
            // Null or whitespace-only text counts as zero words; for example, "app crashed" counts
            // 2 and is rejected, while "app crashed twice" passes.
            if (GetWordCount(ProblemDescription) < 3)
            {
                await AlertService.DisplayOKAlert(Strings.InvalidDescription, Strings.ErrorSendLogsDescriptionEmptyOrInvalid);
                return;
            }

            await CreateZipFileAsync();

            // Runs after CreateZipFileAsync returns, whether the zip succeeded or the user
            // cancelled instead of retrying.
            await NavigationService.Pop();
        }

        private async Task CreateZipFileAsync()
        {
            // Starts false so a successful first attempt ends the loop without asking; it becomes
            // true only when the user picks Retry in the failure alert.
            var retry = false;
            do
            {
                IsBusy = true;

                var now = DateTime.UtcNow;
                // Taken anew on each attempt, so each retry gets its own name down to the second;
                // FileMode.Create would overwrite a file with the same name.
                var dateTimeString = now.ToString("yyyy-MM-dd-HHmmss");
                var zipFileName = _fileName + "-" + dateTimeString + ".zip";

                try
                {
                    var logMsg = _appInfoHelper.GetLogInfoInStringFormat(ProblemDescription);

                    Logger.LogMessage(LogLevel.INFO, logMsg);

                    var externalDirectory = _fileHandler.GetExternalDirectoryPath();
                    var applicationDirectory = _fileHandler.GetApplicationDirectoryPath();
                    var zipFilePath = Path.Combine(externalDirectory, zipFileName);

                    // The zipping is blocking file IO, so it runs off the UI thread; an exception
                    // from it reaches the catch below through the await.
                    await Task.Run(() =>
                    {
                        CreateZipFile(applicationDirectory, zipFilePath);
                        HaveFilesBeenCopied = true;
                    });
                }
                catch (Exception e)
                {
                    HaveFilesBeenCopied = false;
                    Logger.LogException(LogLevel.ERROR, e);
                }

                IsBusy = false;

                if (HaveFilesBeenCopied)
                {
                    await AlertService.DisplayOKAlert(Strings.ZipFileCreated, zipFileName);
                }
                else
                {
                    retry = await AlertService.DisplayAlert(Strings.CopyLogFiles, Strings.FailedToGenerateZipFile, Strings.Retry, Strings.Cancel);
                }


            } while (!HaveFilesBeenCopied && retry);
        }

        /// <summary>
        ///     Will put all files in the application directory that match the search patterns into a single Zip file. This must be done on a background thread.
        /// </summary>
        /// <param name="applicationDirectory"></param>
        /// <param name="zipFilePath"></param>
        private void CreateZipFile(string applicationDirectory, string zipFilePath)
        {
            var filesFound = GetFilesBySearchPatterns(applicationDirectory);

            using (var fileStream = new FileStream(zipFilePath, FileMode.Create))
            {
                using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create, true))
                {
                    foreach (var item in filesFound)
                    {
                        // Strips the directory and one separator to get the entry name; for
                        // directory /data/app and item /data/app/logs/a.log, 9 + 1 characters are
                        // removed, leaving logs/a.log, so each path must start with the directory.
                        var fileName = item.Remove(0, (applicationDirectory.Length + 1));
                        using (var writer = new BinaryWriter(archive.CreateEntry(fileName).Open()))
                        {
                            using (var fs = new FileStream(item, FileMode.Open, FileAccess.Read))
                            {
                                // Files are copied in chunks of up to 5,242,880 bytes rather than
                                // loaded whole, and only the count actually read is written.
                                var bytes = new byte[5242880];
                                int read;

                                while ((read = fs.Read(bytes, 0, bytes.Length)) > 0)
                                {
                                    writer.Write(bytes, 0, read);
                                }
                            }
                            // Flush the writer before disposing
                            writer.Flush();
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Will retrieve files based on the search pattern
        /// </summary>
        /// <param name="applicationDirectory"></param>
        /// <returns>A list of files found</returns>
        private List<string> GetFilesBySearchPatterns(string applicationDirectory)
        {
            var filesFound = new List<string>();

            // Patterns are comma-separated and trimmed, so "*.log, *.txt" searches *.log then
            // *.txt, appending results in that order.
            var logSearchPatterns = _fileSearchPattern.Split(',');
            foreach (var searchPattern in logSearchPatterns)
            {
                try
                {
                    // A pattern that throws adds nothing while the rest still run, so the list can
                    // end up empty, giving an archive with no entries.
                    var files = _fileHandler.GetAllFiles(applicationDirectory, searchPattern.Trim());
                    filesFound.AddRange(files);
                }
                catch (Exception)
                {
                    //ignore if no files found
                }
            }
            return filesFound;
        }

        private int GetWordCount(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return 0;

            List<string> list = new List<string>();

            // Only single spaces split words and empty pieces are dropped, so runs of spaces count
            // once, but tabs or line breaks do not separate words.
            list.AddRange(str.Trim().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));

            return list.Count;
        }
    }
}
