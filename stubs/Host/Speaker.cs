// Stand-in for the phone's speaker (the platform's IAudioPlayer): reads the length of the WAV that the backend
// sent, plays and pauses by the clock, and when the end is reached stays there and runs
// App.AudioPlayerCompletionCommand, as the phone's player does; played again, it starts from the beginning.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using artificialintelligence;
using artificialintelligence.Services;

namespace Host
{
    public class Speaker : IAudioPlayer
    {
        readonly Stopwatch clock = new Stopwatch();
        Timer end;
        int length;
        bool ended;

        public int Initialize(string path)
        {
            ReleasePlayer();
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.BaseStream.Seek(28, SeekOrigin.Begin);
                int bytesPerSecond = reader.ReadInt32();
                length = (int)((reader.BaseStream.Length - 44) * 1000L / bytesPerSecond);
            }
            return length;
        }

        public void StartPlaying()
        {
            if (ended)
                clock.Reset();
            ended = false;
            clock.Start();
            end = new Timer(_ => Completed(), null, Math.Max(0, length - GetPlayerPosition()), Timeout.Infinite);
        }

        public void StopPlaying()
        {
            clock.Stop();
            end?.Dispose();
        }

        public int GetPlayerPosition() => (int)Math.Min(clock.ElapsedMilliseconds, length);

        public void ReleasePlayer()
        {
            StopPlaying();
            clock.Reset();
            ended = false;
        }

        void Completed()
        {
            StopPlaying();
            ended = true;
            App.AudioPlayerCompletionCommand?.Execute(null);
        }
    }
}
