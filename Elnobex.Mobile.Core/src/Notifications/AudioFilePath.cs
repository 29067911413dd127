/*
 * Embedded resource name of the standard notification sound, for passing to
 * IAudioPlayer.GetAudioFileStream.
 */
namespace Elnobex.Mobile.Core.Notifications
{
    public static class AudioFilePath
    {
        public const string NotificationAudio = "Elnobex.Mobile.Core.Notifications.AudioFiles.StandardNotificationSound.wav";
    }
}
