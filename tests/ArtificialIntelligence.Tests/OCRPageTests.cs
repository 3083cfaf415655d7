/*
 * Runs OCRPage end to end on the headless phone: TEXTAI_PHOTO chooses the file that the stub
 * camera and gallery return, a tap on DetectTextCommand sends it for recognition, and each test
 * checks which page is on top, what it holds and which lines were printed. The variable is
 * process-wide, so each test sets it before its first pick.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using artificialintelligence.Views;
using Xamarin.Forms;
using Xunit;

namespace ArtificialIntelligence.Tests
{
    public class OCRPageTests : Phone
    {
        [Fact]
        public async Task CameraPhotoOfPrintedWordsOpensTranslationWithItsText()
        {
            // The image is read from the folder the test assembly runs from; the expected text
            // below is what it shows.
            Environment.SetEnvironmentVariable("TEXTAI_PHOTO", Path.Combine(AppContext.BaseDirectory, "printed-words.png"));
            var page = await Open<OCRPage>();
            Assert.Contains("[analytics] OCR", Screen);

            await Tap(page, nameof(OCRPage.CameraCommand));
            Assert.True(page.FindByName<StackLayout>("ImageLayout").IsVisible);
            await Tap(page, nameof(OCRPage.DetectTextCommand));

            var translation = Assert.IsType<TranslationPage>(CurrentPage);
            Assert.Equal("Good morning friend", translation.OriginalText);
            Assert.Equal("OCR Text", translation.OriginalTitleText);
            Assert.True(translation.FindByName<Frame>("ImageViewFrame").IsVisible);
        }

        [Fact]
        public async Task GalleryWithoutAPhotoShowsNothingAndAnUnreadablePhotoAlerts()
        {
            Environment.SetEnvironmentVariable("TEXTAI_PHOTO", null);
            var page = await Open<OCRPage>();
            await Tap(page, nameof(OCRPage.PhotoCommand));
            Assert.False(page.FindByName<StackLayout>("ImageLayout").IsVisible);

            // The test assembly exists but is no image, so the pick succeeds and shows the layout
            // while recognition then fails.
            Environment.SetEnvironmentVariable("TEXTAI_PHOTO", typeof(OCRPageTests).Assembly.Location);
            await Tap(page, nameof(OCRPage.PhotoCommand));
            Assert.True(page.FindByName<StackLayout>("ImageLayout").IsVisible);
            await Tap(page, nameof(OCRPage.DetectTextCommand));
            Assert.Contains("[alert] Info! Unable to OCR now.", Screen);
            Assert.Same(page, CurrentPage);
            // The busy overlay is hidden again on the failure path, not left covering the page.
            Assert.False(page.FindByName<ContentView>("ocrbusyview").IsVisible);

            // A cancelled pick leaves the last photo shown but none to read: detecting does nothing.
            Environment.SetEnvironmentVariable("TEXTAI_PHOTO", null);
            await Tap(page, nameof(OCRPage.PhotoCommand));
            await Tap(page, nameof(OCRPage.DetectTextCommand));
            Assert.False(page.FindByName<ContentView>("ocrbusyview").IsVisible);
            Assert.Same(page, CurrentPage);
        }
    }
}
