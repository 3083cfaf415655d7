// Stand-ins for Xamarin.Essentials on a headless platform. The clipboard is kept in memory and secure storage in a
// file (so that a choice survives a restart); what the phone would show outside the app (share sheet, e-mail
// composer, browser, permission prompt) is written as one line to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// A fixed value: this stub always reports Internet, unlike Essentials, which reports the
        /// device's actual network state.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are kept as plain text in this file, unlike Essentials, which encrypts them with
        /// the platform's keystore or keychain.
        /// </summary>
        static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TextAI", "securestorage");

        static Dictionary<string, string> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static Task<string> GetAsync(string key) => Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        static string text;
        public static bool HasText => !string.IsNullOrEmpty(text);
        public static Task<string> GetTextAsync() => Task.FromResult(text);
        public static Task SetTextAsync(string value) { text = value; return Task.CompletedTask; }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            // As the phone's share sheet, a request with nothing to share is refused.
            if (string.IsNullOrEmpty(request.Text))
                throw new ArgumentException("The share request has no text.", nameof(request));
            Console.WriteLine($"[share] {request.Title}: {request.Text}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : Exception { }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            // This stub never throws FeatureNotSupportedException, which Essentials throws where
            // no e-mail composer is available.
            Console.WriteLine("[e-mail] to " + string.Join(", ", message.To));
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            // launchMode is ignored here.
            Console.WriteLine("[browser] " + uri);
            return Task.FromResult(true);
        }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        /// <summary>
        /// Grants last only while this process runs, whereas the platform remembers a granted
        /// permission across launches.
        /// </summary>
        static readonly HashSet<Type> granted = new HashSet<Type>();

        public class BasePermission { }
        public class Microphone : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new() =>
            Task.FromResult(granted.Contains(typeof(T)) ? PermissionStatus.Granted : PermissionStatus.Denied);

        // The user taps Allow.
        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new()
        {
            granted.Add(typeof(T));
            Console.WriteLine("[permission] " + typeof(T).Name + ": allowed");
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;
        public string FullPath { get; }
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    // The camera and the photo gallery are devices: both give the image file that TEXTAI_PHOTO names, and nothing when it is unset.
    public static class MediaPicker
    {
        static Task<FileResult> Photo()
        {
            var path = Environment.GetEnvironmentVariable("TEXTAI_PHOTO");
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new FileResult(path));
        }

        public static Task<FileResult> CapturePhotoAsync() => Photo();
        public static Task<FileResult> PickPhotoAsync() => Photo();
    }
}
