// Stand-in for the platform's parts of Microsoft.Maui.Essentials that the app reads: FileSystem's folders and
// DeviceInfo, here naming the platform the host stands in for (Android).
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace QuranMauiApp.Host;

/// <summary>
/// The app's private folders under one root, as on Android: files/ (app data) and cache/.
/// </summary>
class HostFileSystem : IFileSystem
{
    public HostFileSystem(string root)
    {
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(root, "files")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(root, "cache")).FullName;
    }

    public string CacheDirectory { get; }

    public string AppDataDirectory { get; }

    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

class HostDeviceInfo : IDeviceInfo
{
    public string Model => "net10.0 host";
    public string Manufacturer => "stubs";
    public string Name => Environment.MachineName;
    public string VersionString => Version.ToString();
    public Version Version { get; } = new Version(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}
