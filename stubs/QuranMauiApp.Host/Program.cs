// Stand-in for the MAUI platform host (what Android, iOS or Windows does for the app): gives MAUI its main thread,
// the app's folders (QURAN_APPDATA, default ~/.local/share/QuranMauiApp), the device, IPlatformApplication.Current;
// builds the app with MauiProgram.CreateMauiApp(), shows its window, and runs until stopped (Ctrl+C).
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using QuranMauiApp.Host;

var mainThread = new HostDispatcher();
DispatcherProvider.SetCurrent(new HostDispatcherProvider(mainThread));
var appData = Environment.GetEnvironmentVariable("QURAN_APPDATA")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuranMauiApp");
// As on Android, the app's LocalApplicationData is its own files folder, FileSystem.AppDataDirectory.
Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(appData, "files"));
// Essentials lets only the platform set these: their SetCurrent is internal.
typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, [new HostFileSystem(appData)]);
typeof(DeviceInfo).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, [new HostDeviceInfo()]);

Console.CancelKeyPress += (s, e) => { e.Cancel = true; mainThread.Stop(); };
using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; mainThread.Stop(); });

mainThread.Dispatch(() =>
{
    var mauiApp = QuranMauiApp.MauiProgram.CreateMauiApp();
    IPlatformApplication.Current = new HostApplication(mauiApp.Services);
    IPlatformApplication.Current.Application.CreateWindow(new ActivationState(new MauiContext(mauiApp.Services)));
    Console.WriteLine($"QuranMauiApp started; app data in {appData}");
});
mainThread.Run();

class HostApplication : IPlatformApplication
{
    public HostApplication(IServiceProvider services) => Services = services;

    public IServiceProvider Services { get; }

    public IApplication Application => Services.GetRequiredService<IApplication>();
}
