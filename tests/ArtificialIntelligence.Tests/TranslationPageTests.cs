/*
 * Checks the translation page against the local backend. It covers choosing a target language,
 * translating typed English and keeping the choice across page instances. It also checks the
 * blank-text alert and the copy, clear, paste and share commands on the original text. The "O"
 * parameter picks the control, out of several bound to the same command, whose parameter is "O".
 */
using System.Threading.Tasks;
using artificialintelligence.Renderers;
using artificialintelligence.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace ArtificialIntelligence.Tests
{
    public class TranslationPageTests : Phone
    {
        [Fact]
        public async Task TypedEnglishIsTranslatedIntoTheChosenLanguageWhichIsRemembered()
        {
            var page = await Open<TranslationPage>();
            // Hindi is the default target when storage has been reset.
            Assert.Equal("Hindi", page.Language);
            await Tap(page, nameof(TranslationPage.SelectLangCommand));
            Assert.True(page.FindByName<ContentView>("langpickerview").IsVisible);
            Choose(page, "Spanish");
            Assert.False(page.FindByName<ContentView>("langpickerview").IsVisible);

            page.FindByName<CustomEditor>("OriginalEditor").Text = "Good morning, my friend";
            await Tap(page, nameof(TranslationPage.TranslateCommand));
            // The result comes from the backend started by the base class.
            Assert.Equal("Buenos días, mi amigo", page.FindByName<CustomEditor>("TranslatedEditor").Text);
            Assert.True(page.FindByName<Frame>("TranslatedFrame").IsVisible);

            // A fresh page instance must restore both the language code and the displayed name.
            var again = await Open<TranslationPage>();
            Assert.Equal("es", again.LangCode);
            // The name is checked on any label, because the test does not rely on which control
            // shows it.
            Assert.Contains(Descendants(again), e => e is Label label && label.Text == "Spanish");
        }

        [Fact]
        public async Task BlankTextIsNotTranslatedOrShared()
        {
            var page = await Open<TranslationPage>();
            await Tap(page, nameof(TranslationPage.TranslateCommand));
            Assert.Contains("[alert] Info! Blank text. Nothing to translate.", Screen);
            Assert.False(page.FindByName<Frame>("TranslatedFrame").IsVisible);
            // Share is bound more than once, so the parameter picks the control bound with "O".
            await Tap(page, nameof(TranslationPage.ShareCommand), "O");
            Assert.DoesNotContain("[share]", Screen);
        }

        [Fact]
        public async Task CopyClearPasteAndShareTheText()
        {
            var page = await Open<TranslationPage>();
            // Emptying the clipboard first makes the paste report that there is nothing to paste.
            await Clipboard.SetTextAsync("");
            await Tap(page, nameof(TranslationPage.PasteCommand), "O");
            Assert.Contains("[toast] There is no text in clipboard", Screen);

            // Set through the page property rather than the editor, and copied from there.
            page.OriginalText = "Good night";
            await Tap(page, nameof(TranslationPage.CopyCommand), "O");
            Assert.Contains("[toast] Text is copied to the clipboard", Screen);
            await Tap(page, nameof(TranslationPage.ClearCommand), "O");
            Assert.Equal("", page.FindByName<CustomEditor>("OriginalEditor").Text);
            await Tap(page, nameof(TranslationPage.PasteCommand), "O");
            // Paste restores the text copied before Clear, showing that Clear leaves the clipboard
            // as it was.
            Assert.Equal("Good night", page.FindByName<CustomEditor>("OriginalEditor").Text);
            Assert.Contains("[toast] Text from clipboard pasted", Screen);
            await Tap(page, nameof(TranslationPage.ShareCommand), "O");
            Assert.Contains("[share] Original Text: Good night", Screen);
        }
    }
}
