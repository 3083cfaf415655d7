namespace artificialintelligence.Services
{
    // Analytics, given by the platform.
    public interface IFirebaseLogEvent
    {
        /// <summary>
        /// Only the event name is sent when both the parameter name and value are empty, as the OCR
        /// page does.
        /// </summary>
        void LogEvent(string eventName, string parameterName, string parameterValue);
    }

    // The app store's rating page, given by the platform.
    public interface IRateTheApp
    {
        void Rate(string appId);
    }

    // The speaker, given by the platform.
    public interface IAudioPlayer
    {
        // Returns the length of the audio in milliseconds.
        int Initialize(string path);
        void StartPlaying();
        void StopPlaying();
        /// <summary>
        /// TextToSpeech polls this every 10 ms while playing and binds it to a slider whose maximum
        /// is the length returned by Initialize.
        /// </summary>
        int GetPlayerPosition();
        void ReleasePlayer();
    }

    // The microphone, given by the platform.
    public interface IAudioRecorder
    {
        void StartRecording();
        // Returns the recording as it is posted to the speech to text backend.
        string StopRecording();
        /// <summary>
        /// SpeechToText calls this every time its page disappears, whether or not a recording was
        /// started.
        /// </summary>
        void ReleaseRecorder();
    }
}
