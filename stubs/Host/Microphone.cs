// Stand-in for the phone's microphone (the platform's IAudioRecorder): between StartRecording and StopRecording
// it "records" the WAV file that TEXTAI_MIC_WAV names, and hands it on base64-encoded, as the page posts it.
using System;
using System.IO;
using artificialintelligence.Services;

namespace Host
{
    public class Microphone : IAudioRecorder
    {
        bool recording;

        public void StartRecording() => recording = true;

        public string StopRecording()
        {
            var path = Environment.GetEnvironmentVariable("TEXTAI_MIC_WAV");
            var wasRecording = recording;
            recording = false;
            return wasRecording && !string.IsNullOrEmpty(path) ? Convert.ToBase64String(File.ReadAllBytes(path)) : null;
        }

        public void ReleaseRecorder() => recording = false;
    }
}
