// Stand-in for Plugin.SimpleAudioPlayer: the shared audio player. The phone the app runs on here
// has no speaker, so playing a sound is written to the trace.
using System;
using System.Diagnostics;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);

        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        static readonly Lazy<ISimpleAudioPlayer> Implementation = new Lazy<ISimpleAudioPlayer>(() => new SimpleAudioPlayerImplementation());

        public static ISimpleAudioPlayer Current => Implementation.Value;
    }

    class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        byte[] _audio;

        public bool Load(Stream audioStream)
        {
            if (audioStream == null)
                throw new ArgumentNullException(nameof(audioStream));

            var memory = new MemoryStream();
            audioStream.CopyTo(memory);
            _audio = memory.ToArray();
            return _audio.Length > 0;
        }

        public void Play()
        {
            if (_audio == null)
                return;

            Trace.WriteLine($"Playing sound of {_audio.Length} bytes");
        }
    }
}
