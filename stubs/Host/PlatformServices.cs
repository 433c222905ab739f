// Part of the phone stand-in: what Forms.Init would set up on Android (platform services, device info, system resources, saved properties).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    /// <summary>Device.PlatformServices: an Android phone whose main thread is the UI loop.</summary>
    internal sealed class HostPlatformServices : IPlatformServices
    {
        private static readonly HttpClient s_http = new HttpClient();
        private readonly UiLoop _loop;
        private readonly string _dataFolder;

        public HostPlatformServices(UiLoop loop, string dataFolder)
        {
            _loop = loop;
            _dataFolder = dataFolder;
        }

        public bool IsInvokeRequired => !_loop.IsUiThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _loop.Enqueue(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop.StartTimer(interval, callback);

        public Ticker CreateTicker() => new HostTicker(_loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input))) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>Android's sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            s_http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Path.Combine(_dataFolder, "isolated"));

        /// <summary>Device.OpenUri: the phone would open a browser; the address is kept for the host to show.</summary>
        public void OpenUriAction(Uri uri) => DeviceState.LastUri = uri?.ToString();

        public void QuitApplication() { }

        /// <summary>No native views: every view measures as empty.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// The animation ticker. It reports system animations as off, which makes Forms finish every animation at once
    /// (as on a phone with animations disabled); anything that still asks for ticks gets a finishing tick on the UI loop.
    /// </summary>
    internal sealed class HostTicker : Ticker
    {
        private readonly UiLoop _loop;
        private bool _enabled;

        public HostTicker(UiLoop loop) { _loop = loop; }

        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
            _enabled = true;
            _loop.Enqueue(() => { if (_enabled) SendFinish(); });
        }

        protected override void DisableTimer() => _enabled = false;
    }

    /// <summary>Device.Info: a 1080x1920 phone at 3x (360x640 scaled).</summary>
    internal sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>IIsolatedStorageFile over a folder.</summary>
    internal sealed class FolderStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        public FolderStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        private string Full(string path) => Path.Combine(_root, path.TrimStart('/', '\\'));

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>ISystemResourcesProvider: no system styles.</summary>
    internal sealed class EmptySystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// IDeserializer: Application.Properties kept in properties.json in the data folder. Values keep their .NET type
    /// (Newtonsoft TypeNameHandling), so an object such as the signed-in user comes back as itself after a restart.
    /// </summary>
    internal sealed class FileDeserializer : IDeserializer
    {
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented
        };

        private readonly string _file;

        public FileDeserializer(string dataFolder) { _file = Path.Combine(dataFolder, "properties.json"); }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> result = null;
            try
            {
                if (File.Exists(_file))
                    result = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(_file), s_settings);
            }
            catch (JsonException) { }
            return Task.FromResult(result ?? new Dictionary<string, object>());
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var copy = new Dictionary<string, object>(properties);
            File.WriteAllText(_file, JsonConvert.SerializeObject(copy, typeof(Dictionary<string, object>), s_settings));
            return Task.CompletedTask;
        }
    }
}
