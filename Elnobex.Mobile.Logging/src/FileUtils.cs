using System;

namespace Elnobex.Mobile.Logging
{
    /// <summary>
    /// Static helpers for shortening source file paths in log lines.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Takes a string nominally formatted like a filepath and returns the last part (the filename)
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetFileNameFromPath(string filePath)
        {
            var processedFileName = filePath;

            // Only backslashes are treated as separators, so a forward-slash path is returned
            // whole; a null path throws.
            if (processedFileName.Contains("\\"))
            {
                processedFileName = processedFileName.Substring(processedFileName.LastIndexOf("\\", StringComparison.Ordinal) + 1);
            }

            return processedFileName;
        }
    }
}
