/*
 * Reads embedded audio resources as streams and plays a stream through the plugin's shared
 * CrossSimpleAudioPlayer.Current player.
 */
using Plugin.SimpleAudioPlayer;
using System.IO;
using System.Reflection;

namespace Elnobex.Mobile.Core.Notifications
{
    internal class AudioPlayer : IAudioPlayer
    {
        public Stream GetAudioFileStream(string audioFilePath, Assembly assembly = null)
        {
            // Without an assembly, the resource is looked up in the one that holds AudioPlayer;
            // the name must be the full manifest resource name.
            if (assembly == null)
            {
                assembly = typeof(AudioPlayer).GetTypeInfo().Assembly;
            }

            return assembly.GetManifestResourceStream(audioFilePath);
        }

        public void Play(Stream audioStream)
        {
            ISimpleAudioPlayer player = CrossSimpleAudioPlayer.Current;
            player.Load(audioStream);
            player.Play();
        }
    }
}
