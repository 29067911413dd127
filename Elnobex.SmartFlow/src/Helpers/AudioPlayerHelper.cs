/*
 * Resolves the audio player, loads the invalid-barcode WAV embedded in the assembly that contains
 * ContainerExtensions, and plays it each time it is called.
 */
using Elnobex.Mobile.Barcode;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.SmartFlow.Helpers
{
    public static class AudioPlayerHelper
    {
        public static void PlayInvalidBarcodeScanAudio()
        {
            var audioPlayer = IoC.ServiceLocator.Resolve<IAudioPlayer>();
            var stream = audioPlayer.GetAudioFileStream("Elnobex.Mobile.Barcode.AudioFiles.InvalidBarcodeScan.wav", typeof(ContainerExtensions).Assembly);
            audioPlayer.Play(stream);
        }
    }
}
