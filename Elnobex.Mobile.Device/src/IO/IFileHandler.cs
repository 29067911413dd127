/*
 * Contract for device file storage. It covers text and byte reads and writes, directory and
 * existence checks, locating the app and external directories, listing files and packaging a file
 * as a zip stream. ContainerExtensions resolves implementations from DependencyService as new
 * instances.
 */
namespace Elnobex.Mobile.Device.IO
{
    using System.Collections.Generic;
    using System.IO;

    public interface IFileHandler
    {
        string ReadTextFile(string filePath);

        void SaveTextFile(string filePath, string contents);

        void CreateDirectory(string directoryPath);

        bool CheckIfDirectoryExists(string directoryPath);

        string ApplicationPackageName { get; }

        string GetApplicationDirectoryPath();

        string GetExternalDirectoryPath();

        string GetExternalDirectoryPath(string subFolder);

        bool CheckIfFileExists(string filePath);

        void CreateFile(string filePath);

        /// <summary>
        /// Returns a stream holding the named file from the directory inside a zip with the given
        /// name.
        /// </summary>
        Stream GetFileContentInZipFormat(string directoryPath, string fileName, string zipFileName);

        string GetFileContentInStringFormat(string filePath);

        Stream GetFileStream(string filePath);

        void SaveFileContent(string filePath, string contents);

        /// <summary>
        /// Byte overload of SaveFileContent, for binary data rather than a text string.
        /// </summary>
        void SaveFileContent(string filePath, byte[] data);

        void DeleteFile(string filePath);

        List<string> GetAllFiles(string filePath, string searchPattern);

        void AppendTextFile(string filePath, string contents);
    }
}
