// Stand-in for the Android side of MAUI Essentials: preferences and secure storage kept in files
// under the phone's data folder, its file system, device and app info, connectivity, the main
// thread, the share sheet and the maps app, installed through the internal
// SetDefault/SetCurrent/SetCustomImplementation that the Android build's own implementations
// stand behind.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.Dispatching;

namespace SyreRa.Host;

static class Essentials
{
    public static void Install(string dataDirectory)
    {
        Directory.CreateDirectory(dataDirectory);
        // .NET's LocalApplicationData, where the app keeps its local database, is the app's own
        // folder on the phone (as on Android), not one the host's user shares with every phone.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(dataDirectory, "local")).FullName);
        Set(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataDirectory, "preferences.json")));
        Set(typeof(SecureStorage), "SetDefault", new FileSecureStorage(new FilePreferences(Path.Combine(dataDirectory, "secure.json"))));
        Set(typeof(FileSystem), "SetCurrent", new PhoneFileSystem(dataDirectory));
        Set(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo());
        Set(typeof(Connectivity), "SetCurrent", Network = new PhoneConnectivity());
        Set(typeof(AppInfo), "SetCurrent", new PhoneAppInfo());
        Set(typeof(Share), "SetDefault", new PhoneShare());
        Set(typeof(Map), "SetDefault", new PhoneMap());
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)
            .Invoke(null, new object[]
            {
                (Func<bool>)(() => !DispatcherProvider.Current.GetForCurrentThread().IsDispatchRequired),
                (Action<Action>)(action => DispatcherProvider.Current.GetForCurrentThread().Dispatch(action))
            });
    }

    /// <summary>
    /// The phone's network, which the user turns off and on (airplane mode).
    /// </summary>
    public static PhoneConnectivity Network { get; private set; }

    static void Set(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { implementation });

    /// <summary>
    /// SharedPreferences: named sets of key/value pairs, written to one JSON file on each change.
    /// </summary>
    class FilePreferences(string path) : IPreferences
    {
        readonly Dictionary<string, Dictionary<string, string>> sets =
            File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path)) : new();

        Dictionary<string, string> Set(string sharedName) =>
            sets.TryGetValue(sharedName ?? "", out var set) ? set : sets[sharedName ?? ""] = new();

        void Save() => File.WriteAllText(path, JsonSerializer.Serialize(sets));

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (sets) return Set(sharedName).ContainsKey(key);
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (sets) { Set(sharedName).Remove(key); Save(); }
        }

        public void Clear(string sharedName = null)
        {
            lock (sets) { Set(sharedName).Clear(); Save(); }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (sets)
            {
                if (value == null) Set(sharedName).Remove(key);
                else Set(sharedName)[key] = value switch
                {
                    DateTime date => date.ToBinary().ToString(),
                    DateTimeOffset offset => offset.ToString("O"),
                    IFormattable formattable => formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
                    _ => value.ToString()
                };
                Save();
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            string text;
            lock (sets)
            {
                if (!Set(sharedName).TryGetValue(key, out text)) return defaultValue;
            }
            object value = defaultValue switch
            {
                DateTime => DateTime.FromBinary(long.Parse(text)),
                DateTimeOffset => DateTimeOffset.Parse(text, System.Globalization.CultureInfo.InvariantCulture),
                _ => Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture)
            };
            return (T)value;
        }
    }

    /// <summary>
    /// Android's Keystore-backed storage, kept here in its own preferences file.
    /// </summary>
    class FileSecureStorage(FilePreferences preferences) : ISecureStorage
    {
        public Task<string> GetAsync(string key) => Task.FromResult(preferences.Get<string>(key, null));

        public Task SetAsync(string key, string value)
        {
            preferences.Set(key, value);
            return Task.CompletedTask;
        }

        public bool Remove(string key)
        {
            var had = preferences.ContainsKey(key);
            preferences.Remove(key);
            return had;
        }

        public void RemoveAll() => preferences.Clear();
    }

    class PhoneFileSystem(string dataDirectory) : IFileSystem
    {
        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataDirectory, "cache")).FullName;
        public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataDirectory, "files")).FullName;

        // The APK's assets: files copied beside the host.
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    class PhoneDeviceInfo : IDeviceInfo
    {
        public string Model => "Host";
        public string Manufacturer => "SyreRa";
        public string Name => Environment.MachineName;
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    public class PhoneConnectivity : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => IsOn ? new[] { ConnectionProfile.Ethernet } : Array.Empty<ConnectionProfile>();
        public NetworkAccess NetworkAccess => IsOn ? NetworkAccess.Internet : NetworkAccess.None;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsOn { get; private set; } = true;

        /// <summary>
        /// Turns the network off or on; the app hears of it on its UI thread, as from Android's
        /// connectivity broadcast.
        /// </summary>
        public void Turn(bool on)
        {
            if (IsOn == on) return;
            IsOn = on;
            MainThread.BeginInvokeOnMainThread(() => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles)));
        }
    }

    /// <summary>
    /// The share sheet: what the app shares shows on the screen.
    /// </summary>
    class PhoneShare : IShare
    {
        static Task Show(string what)
        {
            Phone.Current.Show($"[share] {what}");
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareTextRequest request) => Show(request.Text ?? request.Uri);
        public Task RequestAsync(ShareFileRequest request) => Show(request.File.FullPath);
        public Task RequestAsync(ShareMultipleFilesRequest request) => Show(string.Join(", ", request.Files.Select(f => f.FullPath)));
    }

    /// <summary>
    /// The maps app: the place the app opens shows on the screen.
    /// </summary>
    class PhoneMap : IMap
    {
        public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) => TryOpenAsync(latitude, longitude, options);
        public Task OpenAsync(Placemark placemark, MapLaunchOptions options) => TryOpenAsync(placemark, options);

        public Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            Phone.Current.Show($"[map] {options?.Name} {latitude.ToString(System.Globalization.CultureInfo.InvariantCulture)},{longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options)
        {
            Phone.Current.Show($"[map] {options?.Name} {placemark.Thoroughfare} {placemark.Locality}");
            return Task.FromResult(true);
        }
    }

    class PhoneAppInfo : IAppInfo
    {
        public string PackageName => "com.syrera.app";
        public string Name => "SyreRa";
        public Version Version => typeof(App).Assembly.GetName().Version;
        public string VersionString => Version.ToString(3);
        public string BuildString => Version.Revision.ToString();
        public void ShowSettingsUI() => Phone.Current.Show("[settings] the app's settings screen");
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }
}
