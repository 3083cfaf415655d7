/*
 * Drives the speech-to-text page with speech synthesized by espeak-ng. One test checks the
 * microphone permission step and a full record and transcribe cycle. It also checks that a later
 * recording is not cut off by an earlier press's time limit. A second test checks that the chosen
 * speech language survives reopening the page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using artificialintelligence.Renderers;
using artificialintelligence.Views;
using Xamarin.Forms;
using Xunit;

namespace ArtificialIntelligence.Tests
{
    public class SpeechToTextTests : Phone
    {
        [Fact]
        public async Task HeldMicAsksPermissionFirstThenShowsTheEnglishWordsHeard()
        {
            var wav = Path.Combine(Path.GetTempPath(), "textai-speech.wav");
            // Produces a WAV of a known English phrase spoken at 120 words per minute.
            Process.Start("espeak-ng", new[] { "-v", "en-us", "-s", "120", "-w", wav, "hello world this is a test" }).WaitForExit();
            // Set before the page opens so the path is in place when the page starts.
            Environment.SetEnvironmentVariable("TEXTAI_MIC_WAV", wav);
            var page = await Open<SpeechToText>();
            // With storage reset, the page starts in the default language.
            Assert.Equal("en-US", page.LangCode);
            var mic = Find<Button>(page, _ => true);
            await Tap(page, nameof(SpeechToText.ShareCommand));
            // Sharing with no text writes nothing to the console.
            Assert.DoesNotContain("[share]", Screen);

            // The permission dialog takes the touch, so this press ends without a release.
            mic.SendPressed();
            await Until(() => Screen.Contains("[permission] Microphone: allowed"));
            Assert.False(page.IsRecording);
            // The press that only asked for permission must neither record nor produce text.
            Assert.True(string.IsNullOrEmpty(page.TranslatedText));

            // Times from the second press, which starts the first recording.
            var clock = Stopwatch.StartNew();
            mic.SendPressed();
            await Until(() => page.IsRecording);
            Assert.Equal("Talk Now", page.MicText);
            mic.SendReleased();
            // The mic becomes enabled again only once the transcription has come back.
            await Until(() => !string.IsNullOrEmpty(page.TranslatedText) && page.MicEnabled);
            Assert.Equal(page.TranslatedText, page.FindByName<CustomEditor>("TranslatedEditor").Text);

            // A second recording, pressed 3 s after the first and held past fifteen seconds from the first press,
            // is not stopped by the first press's timer.
            await Until(() => clock.ElapsedMilliseconds > 3000);
            mic.SendPressed();
            await Until(() => page.IsRecording);
            // At 16 s the first recording's press is more than 15 s old, while the second
            // recording has run only about 13 s.
            await Until(() => clock.ElapsedMilliseconds > 16000);
            Assert.True(page.IsRecording);
            mic.SendReleased();
            await Until(() => !page.IsRecording && page.MicEnabled);
        }

        [Fact]
        public async Task ChosenSpeechLanguageIsRemembered()
        {
            var page = await Open<SpeechToText>();
            await Tap(page, nameof(SpeechToText.SelectLangCommand));
            Choose(page, "Chinese, Mandarin (Simplified, China)");
            // Choosing a language closes the picker.
            Assert.False(page.FindByName<ContentView>("langpickerview").IsVisible);

            var again = await Open<SpeechToText>();
            // A new page instance reads back the saved code and name.
            Assert.Equal("cmn-Hans-CN", again.LangCode);
            Assert.Equal("Chinese, Mandarin (Simplified, China)", again.Language);
        }
    }
}
