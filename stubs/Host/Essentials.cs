// Stand-in for the Android side of MAUI Essentials: preferences and secure storage kept in files
// under the phone's data folder, its file system, device and app info, connectivity, the main
// thread, the share sheet, the maps app, the launcher and the file and photo pickers, installed through the internal
// SetDefault/SetCurrent/SetCustomImplementation that the Android build's own implementations
// stand behind.
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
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
        Set(typeof(Launcher), "SetDefault", new PhoneLauncher());
        MakePickFolder(dataDirectory);
        Set(typeof(FilePicker), "SetDefault", new PhoneFilePicker());
        Set(typeof(MediaPicker), "SetDefault", new PhoneMediaPicker());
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

    /// <summary>
    /// The launcher: an address opens in the browser and a file in its app, shown on the screen.
    /// </summary>
    class PhoneLauncher : ILauncher
    {
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri)
        {
            Phone.Current.Show($"[browser] {uri}");
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            Phone.Current.Show($"[opened] {request.File.FullPath}");
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    }

    /// <summary>
    /// The phone's files that the pickers offer ($SYRERA_PHONE_DATA/pick), made on the first start
    /// with a small PNG and a small PDF.
    /// </summary>
    static string pickFolder;

    static void MakePickFolder(string dataDirectory)
    {
        pickFolder = Path.Combine(dataDirectory, "pick");
        if (Directory.Exists(pickFolder)) return;
        Directory.CreateDirectory(pickFolder);
        File.WriteAllBytes(Path.Combine(pickFolder, "photo.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
        File.WriteAllText(Path.Combine(pickFolder, "document.pdf"), OnePagePdf("SyreRa document"));
    }

    /// <summary>
    /// A one-page PDF showing the text, with its cross-reference table.
    /// </summary>
    static string OnePagePdf(string text)
    {
        var content = $"BT /F1 12 Tf 20 50 Td ({text}) Tj ET";
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            $"<< /Length {content.Length} >>\nstream\n{content}\nendstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
        return pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n").ToString();
    }

    /// <summary>
    /// The system's picker over the pick folder's files that pass the filter: the file the user
    /// chooses on the screen, null when cancelled.
    /// </summary>
    static async Task<FileResult> Choose(string title, Func<string, bool> filter)
    {
        var files = Directory.GetFiles(pickFolder).Where(filter).Select(Path.GetFileName).Order().ToList();
        var name = await Phone.Current.ChooseFile(title, files);
        return name == null ? null : PickedFile(Path.Combine(pickFolder, name));
    }

    static bool IsImage(string path) => Path.GetExtension(path).ToLowerInvariant() is ".png" or ".jpg" or ".jpeg" or ".gif" or ".webp";

    static bool IsVideo(string path) => Path.GetExtension(path).ToLowerInvariant() is ".mp4" or ".mov" or ".3gp";

    class PhoneFilePicker : IFilePicker
    {
        public Task<FileResult> PickAsync(PickOptions options) => Choose(options?.PickerTitle ?? "Choose a file", _ => true);

        public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options) =>
            await PickAsync(options) is { } file ? new[] { file } : null;
    }

    /// <summary>
    /// The gallery and the camera: a picked photo or video comes from the pick folder, and a photo
    /// taken is its PNG.
    /// </summary>
    class PhoneMediaPicker : IMediaPicker
    {
        public bool IsCaptureSupported => true;

        public Task<FileResult> PickPhotoAsync(MediaPickerOptions options) => Choose(options?.Title ?? "Choose a photo", IsImage);

        public async Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options) =>
            await PickPhotoAsync(options) is { } photo ? new List<FileResult> { photo } : new List<FileResult>();

        public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options) =>
            Task.FromResult(PickedFile(Directory.GetFiles(pickFolder, "*.png").Order().FirstOrDefault()));

        public Task<FileResult> PickVideoAsync(MediaPickerOptions options) => Choose(options?.Title ?? "Choose a video", IsVideo);

        public async Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options) =>
            await PickVideoAsync(options) is { } video ? new List<FileResult> { video } : new List<FileResult>();

        public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options) =>
            Task.FromResult(PickedFile(Directory.GetFiles(pickFolder).Where(IsVideo).Order().FirstOrDefault()));
    }

    /// <summary>
    /// A picked file that the app can read. MAUI's FileResult reads its file through the internal
    /// PlatformOpenReadAsync, which the Android build implements and the portable build leaves
    /// throwing; C# cannot override an internal member, so the phone's subclass that reads the
    /// file is made at run time, in an assembly that Essentials lets see its internals.
    /// </summary>
    static FileResult PickedFile(string path) => path == null ? null :
        (FileResult)Activator.CreateInstance(phoneFileResult.Value, path, Path.GetExtension(path).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".pdf" => "application/pdf",
            _ => "application/octet-stream"
        });

    static readonly Lazy<Type> phoneFileResult = new(() =>
    {
        var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("PhoneFiles"), AssemblyBuilderAccess.Run);
        var module = assembly.DefineDynamicModule("PhoneFiles");
        // The runtime knows the attribute by its name, which no public type of .NET has.
        var ignoresAccessChecks = module.DefineType("System.Runtime.CompilerServices.IgnoresAccessChecksToAttribute", TypeAttributes.Public, typeof(Attribute));
        var attributeConstructor = ignoresAccessChecks.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(string) });
        var il = attributeConstructor.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, typeof(Attribute).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes));
        il.Emit(OpCodes.Ret);
        ignoresAccessChecks.CreateType();
        assembly.SetCustomAttribute(new CustomAttributeBuilder(attributeConstructor, new object[] { typeof(FileResult).Assembly.GetName().Name }));

        var type = module.DefineType("PhoneFileResult", TypeAttributes.Public, typeof(FileResult));
        var constructor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(string), typeof(string) });
        il = constructor.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Ldarg_2);
        il.Emit(OpCodes.Call, typeof(FileResult).GetConstructor(new[] { typeof(string), typeof(string) }));
        il.Emit(OpCodes.Ret);
        // PlatformOpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath))
        var openRead = typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.Instance | BindingFlags.NonPublic);
        var method = type.DefineMethod(openRead.Name, MethodAttributes.Assembly | MethodAttributes.Virtual | MethodAttributes.HideBySig, typeof(Task<Stream>), Type.EmptyTypes);
        il = method.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, typeof(FileBase).GetProperty(nameof(FileBase.FullPath)).GetMethod);
        il.Emit(OpCodes.Call, typeof(File).GetMethod(nameof(File.OpenRead), new[] { typeof(string) }));
        il.Emit(OpCodes.Call, typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(typeof(Stream)));
        il.Emit(OpCodes.Ret);
        type.DefineMethodOverride(method, openRead);
        return type.CreateType();
    });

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
