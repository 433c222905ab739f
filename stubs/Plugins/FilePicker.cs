// Stand-in for Xam.Plugin.FilePicker (Plugin.FilePicker): the picker hands over the file the host was given.
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using Stubs;

namespace Plugin.FilePicker.Abstractions
{
    public sealed class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(filePath);
        }

        public string FileName { get; }

        public string FilePath { get; }

        public Stream GetStream() => File.OpenRead(FilePath);
    }
}

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public sealed class FilePickerImplementation
    {
        /// <summary>The host's file whatever the allowed types; null when none (the user cancelled).</summary>
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            string path = DeviceState.FilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return Task.FromResult<FileData>(null);
            return Task.FromResult(new FileData(path));
        }
    }
}
