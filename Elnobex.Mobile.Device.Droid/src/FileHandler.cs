/*
 * Carries out file-system work for the app behind IFileHandler and registers itself as a
 * dependency. Only ReadTextFile and SaveTextFile resolve their paths against the current
 * activity's files directory; every other method uses the path it is given as is. The
 * external-directory methods choose a storage root by Android version and create it on demand. The
 * zip method builds an archive next to a source file and returns an open stream over it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.App;
using Android.OS;
using Elnobex.Mobile.Device.IO;
using Xamarin.Essentials;
using Environment = System.Environment;
using File = System.IO.File;
using FileMode = System.IO.FileMode;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Device.Droid.FileHandler))]
namespace Elnobex.Mobile.Device.Droid
{
    public class FileHandler : IFileHandler
    {
        /// <summary>
        /// Evaluated on each access, so it follows whichever activity is current; it is empty when
        /// the files directory is null.
        /// </summary>
        private static string FilesDir => 
            Platform.CurrentActivity.FilesDir?.AbsolutePath ?? string.Empty;
        
        public string ReadTextFile(string filePath) => File.ReadAllText(Path.Combine(FilesDir, filePath));

        public void SaveTextFile(string filePath, string contents) => File.WriteAllText(Path.Combine(FilesDir, filePath), contents);

        public void CreateDirectory(string directoryPath)
        {
            if (!CheckIfDirectoryExists(directoryPath))
            {
                // Directory.CreateDirectory also creates any missing parent directories.
                Directory.CreateDirectory(directoryPath);
            }
        }

        public bool CheckIfDirectoryExists(string directoryPath) => Directory.Exists(directoryPath);

        public string ApplicationPackageName => Application.Context.PackageName;

        public string GetApplicationDirectoryPath() =>
            Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public string GetExternalDirectoryPath ()
        {
            var externalPath = Application.Context.GetExternalFilesDir(null).AbsolutePath;
            
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R )
            {
                // As of R, getExternalFilesDir() will only return a directory 
                // that is the same as getExternalFilesDir() for the primary external storage. 
                // Any additional external storage devices connected to the phone will no longer
                // return locations from that method. 
                // The getExternalMediaDirs() method is recommended instead.
                externalPath = Application.Context.GetExternalMediaDirs()[0].AbsolutePath;
            }
            
            // Creates the chosen root, so callers always receive a directory that exists.
            CreateDirectory(externalPath);
            
            return externalPath;
        }

        public string GetExternalDirectoryPath(string subFolder)
        {
            var externalDirectory = Path.Combine(GetExternalDirectoryPath(), subFolder);
            CreateDirectory(externalDirectory);

            return externalDirectory;
        }

        public bool CheckIfFileExists(string filePath) => File.Exists(filePath);
        
        public void CreateFile(string filePath)
        {
            if (!CheckIfFileExists(filePath))
            {
                // Dispose closes the handle from File.Create so the new empty file can be opened
                // again at once; an existing file is left unchanged.
                File.Create(filePath).Dispose();
            }
        }

        public Stream GetFileContentInZipFormat(string directoryPath, string fileName, string zipFileName)
        {
            var filePath = Path.Combine(directoryPath, fileName);

            if (!CheckIfFileExists(filePath))
            {
                return null;
            }

            // FileMode.Create overwrites any earlier zip of the same name in this directory.
            var zipFilePath = Path.Combine(directoryPath, zipFileName); 
           
            using (var zipToOpen = new FileStream(zipFilePath, FileMode.Create)) 
            { 
                // Passing true keeps the file stream open after the archive closes, leaving its
                // disposal to the outer using.
                using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create, true)) 
                {

                    var entry = archive.CreateEntry(fileName, CompressionLevel.Optimal);
                    // The source is read as text and written back through a StreamWriter, so the
                    // entry holds that text in the writer's default UTF-8 encoding.
                    var data = GetFileContentInStringFormat(filePath);
                    
                    using StreamWriter writer = new StreamWriter(entry.Open());
                    // The writer's using declaration ends with the archive block, so it is
                    // disposed, flushing the entry, before the archive is finalized.
                    writer.Write(data);
                }
            }
            
            // Reopened only after both using blocks have closed the zip; the caller owns the
            // returned stream and must dispose it.
            return new FileStream(zipFilePath, FileMode.Open);
        }

        public string GetFileContentInStringFormat(string filePath)
        {
            if (!CheckIfFileExists(filePath))
            {
                // A missing file yields an empty string rather than an exception.
                return string.Empty;
            }
            
            using var sr = new StreamReader(filePath);
            return sr.ReadToEnd();
        }

        public Stream GetFileStream(string filePath)
        {
            if (!CheckIfFileExists(filePath))
            {
                return null;
            }
            
            // The caller owns the returned stream; null means the file did not exist.
            return new FileStream(filePath, FileMode.Open);
        }

        public void SaveFileContent(string filePath, string contents)
        {
            // This StreamWriter constructor overwrites existing content rather than appending to
            // it.
            using (var outputFile = new StreamWriter(filePath))
            {
                outputFile.Write(contents);
            }
        }

        public void SaveFileContent(string filePath, byte[] data)
        {
            // FileMode.Create truncates an existing file before the bytes are written.
            using (var output = new FileStream(filePath, FileMode.Create))
            {
                output.Write(data, 0, data.Length);
            }
        }

        public void DeleteFile(string filePath)
        {
            if (CheckIfFileExists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public List<string> GetAllFiles(string filePath, string searchPattern)
        {
            // Lists only the top directory, not its subdirectories.
            return Directory.GetFiles(filePath, searchPattern).ToList();
        }

        public void AppendTextFile(string filePath, string contents)
        {
            // Creates the file first if it does not already exist.
            File.AppendAllText(filePath, contents);
        }
    }
}
