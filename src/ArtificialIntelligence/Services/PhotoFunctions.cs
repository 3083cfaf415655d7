using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace artificialintelligence.Services
{
    public class PhotoFunctions
    {
        public async Task<byte[]> TakePhoto()
        {
            try
            {
                return await ReadPhoto(await MediaPicker.CapturePhotoAsync());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Camera exception - " + ex.Message);
                return null;
            }
        }

        public async Task<byte[]> PickPhoto()
        {
            try
            {
                return await ReadPhoto(await MediaPicker.PickPhotoAsync());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Gallery exception - " + ex.Message);
                return null;
            }
        }

        // Null when nothing was taken.
        async Task<byte[]> ReadPhoto(FileResult photo)
        {
            if (photo == null)
                return null;
            using (var stream = await photo.OpenReadAsync())
            using (var memory = new MemoryStream())
            {
                await stream.CopyToAsync(memory);
                return memory.ToArray();
            }
        }
    }
}
