/*
 * Opens audio as a Stream, optionally from a given Assembly, and plays a Stream.
 */
using System.IO;
using System.Reflection;

namespace Elnobex.Mobile.Core.Notifications
{
    public interface IAudioPlayer
    {
        Stream GetAudioFileStream(string audioFilePath, Assembly assembly = null);
        void Play(Stream audioStream);
    }
}
