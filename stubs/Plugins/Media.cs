// Stand-in for Xam.Plugin.Media (Plugin.Media): the camera and the gallery hand over the picture the host was given.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Stubs;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
        public int CustomPhotoSize { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        /// <summary>A new stream over the file on each call, as the plugin gives.</summary>
        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public sealed class MediaImplementation
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => true;

        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// Like the phone's camera, the shot is stored in the app's Pictures folder as IMG_yyyyMMdd_HHmmss_fff.jpg;
        /// null when the host gave no picture (the user cancelled).
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            string source = DeviceState.PhotoPath;
            if (string.IsNullOrEmpty(source) || !File.Exists(source)) return Task.FromResult<MediaFile>(null);
            string folder = Path.Combine(DeviceState.DataFolder ?? Path.GetTempPath(), "Pictures");
            Directory.CreateDirectory(folder);
            string ext = Path.GetExtension(source);
            string target = Path.Combine(folder, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + (ext == "" ? ".jpg" : ext));
            File.Copy(source, target, true);
            return Task.FromResult(new MediaFile(target));
        }

        /// <summary>The picture the host gave, as it is; null when none (the user cancelled).</summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            string source = DeviceState.PhotoPath;
            if (string.IsNullOrEmpty(source) || !File.Exists(source)) return Task.FromResult<MediaFile>(null);
            return Task.FromResult(new MediaFile(source));
        }
    }
}
