// Stand-in for FFImageLoading.Forms' CachedImage: holds the image source that a renderer would draw.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public ImageSource Source { get; set; }
    }
}
