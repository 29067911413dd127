/*
 * Registers a file logger with the Xamarin.Forms dependency service and gives its base class the
 * Android personal folder as the log folder.
 */
using System;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Logging.Droid.LogFileLogger))]
namespace Elnobex.Mobile.Logging.Droid
{
    public class LogFileLogger : FileLoggerBase
    {
        protected override string GetLogFileFolderPath()
        {
            // The user's personal storage folder on Android.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
    }
}
