/*
 * Reads a photo into a byte array, either one taken with the camera or one chosen from the
 * gallery, through Xamarin.Essentials' MediaPicker. Both public methods hand their picker call to
 * ReadPhoto, which gives null if no file comes back or if any step throws. In that case it writes
 * the label "Camera" or "Gallery" with the exception message to the console.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace artificialintelligence.Services
{
    public class PhotoFunctions
    {
        public Task<byte[]> TakePhoto()
        {
            return ReadPhoto(MediaPicker.CapturePhotoAsync, "Camera");
        }

        public Task<byte[]> PickPhoto()
        {
            return ReadPhoto(MediaPicker.PickPhotoAsync, "Gallery");
        }

        // The photo's bytes; null when nothing was taken.
        async Task<byte[]> ReadPhoto(Func<Task<FileResult>> takePhoto, string device)
        {
            try
            {
                var photo = await takePhoto();
                if (photo == null)
                    return null;
                using (var stream = await photo.OpenReadAsync())
                using (var memory = new MemoryStream())
                {
                    // The bytes are copied into memory so they remain usable after both streams
                    // are disposed.
                    await stream.CopyToAsync(memory);
                    return memory.ToArray();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(device + " exception - " + ex.Message);
                return null;
            }
        }
    }
}
