/*
 * Checks the text-to-speech page: French text is converted to audio and played. Play and pause
 * toggle correctly, and playback runs to the end. Blank text gives an alert instead of audio and
 * cannot be shared.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using artificialintelligence.Renderers;
using artificialintelligence.Views;
using Xamarin.Forms;
using Xunit;

namespace ArtificialIntelligence.Tests
{
    public class TextToSpeechTests : Phone
    {
        [Fact]
        public async Task FrenchTextIsSpokenAndPlayedToTheEnd()
        {
            var page = await Open<TextToSpeech>();
            // French is the default language when storage has been reset.
            Assert.Equal("fr-FR", page.LangCode);
            page.FindByName<CustomEditor>("OriginalEditor").Text = "Bonjour tout le monde";
            await Tap(page, nameof(TextToSpeech.ConvertToSpeechCommand));

            // espeak-ng's WAV: 22050 Hz, 16-bit mono, after a 44-byte header.
            var file = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "TextToSpeech.mp3"));
            // 22050 samples of 2 bytes each make 44100 bytes per second, so the data bytes times
            // 1000 over 44100 give milliseconds; a 44144-byte file gives 1000 ms.
            Assert.Equal((file.Length - 44) * 1000 / 44100, page.PlayerMaximum);
            Assert.True(page.FindByName<Frame>("AudioFrame").IsVisible);
            Assert.True(page.IsPlaying);
            Assert.Equal("pause", page.PlayerText);
            var slider = Find<Slider>(page, _ => true);
            // The slider moving shows that playback is really advancing.
            await Until(() => slider.Value > 0);

            // The first tap pauses, and the second resumes playback until it ends within 10 s.
            await Tap(page, nameof(TextToSpeech.PlayCommand));
            Assert.Equal("play_arrow", page.PlayerText);
            await Tap(page, nameof(TextToSpeech.PlayCommand));
            await Until(() => !page.IsPlaying, 10);
            Assert.Equal("play_arrow", page.PlayerText);
        }

        [Fact]
        public async Task BlankTextIsNotSpokenOrShared()
        {
            var page = await Open<TextToSpeech>();
            await Tap(page, nameof(TextToSpeech.ConvertToSpeechCommand));
            // Blank text is caught before any speech is produced.
            Assert.Contains("[alert] Info! Blank text.", Screen);
            Assert.False(page.FindByName<Frame>("AudioFrame").IsVisible);
            await Tap(page, nameof(TextToSpeech.ShareCommand));
            Assert.DoesNotContain("[share]", Screen);
        }
    }
}
