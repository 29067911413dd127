/*
 * Body of the send-device-logs PUT: a log file's name, type and content, with the app and device
 * that send it.
 */
namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class DeviceLog
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string AppName { get; set; }
        public string DeviceId { get; set; }
        public string FileContent { get; set; }
    }
}
