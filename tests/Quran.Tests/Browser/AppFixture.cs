using System.Diagnostics;
using Microsoft.Playwright;
using IBrowser = Microsoft.Playwright.IBrowser;
using Xunit;

namespace Quran.Tests.Browser;

/// <summary>
/// Starts the program as the README does (bash stubs/start.sh) on a fresh app-data folder, and
/// opens its pages in Debian's chromium through Playwright.
/// </summary>
public sealed class AppFixture : IAsyncLifetime
{
    public const string Url = "http://127.0.0.1:5190/";
    public string AppData { get; } = Directory.CreateTempSubdirectory("quran-app-").FullName;
    public IBrowser Browser { get; private set; }
    private IPlaywright playwright;
    private Process app;

    public static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "QuranMauiApp.slnx")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    public async Task InitializeAsync()
    {
        playwright = await Playwright.CreateAsync();
        Browser = await playwright.Chromium.LaunchAsync(new()
        {
            ExecutablePath = "/usr/bin/chromium",
            Args = new[] { "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--no-first-run" }
        });
        await StartAppAsync();
    }

    public async Task DisposeAsync()
    {
        StopApp();
        await Browser.CloseAsync();
        playwright.Dispose();
    }

    public async Task StartAppAsync()
    {
        var info = new ProcessStartInfo("bash", "stubs/start.sh") { WorkingDirectory = RepoRoot, RedirectStandardOutput = true };
        info.Environment["QURAN_URL"] = Url.TrimEnd('/');
        info.Environment["QURAN_APPDATA"] = AppData;
        app = Process.Start(info);
        app.BeginOutputReadLine();
        using var http = new HttpClient();
        // The host page is served only to a request that accepts HTML, as a browser's does.
        http.DefaultRequestHeaders.Accept.ParseAdd("text/html");
        for (var i = 0; i < 300; i++)
        {
            try
            {
                if ((await http.GetAsync(Url)).IsSuccessStatusCode)
                    return;
            }
            catch (HttpRequestException) { }
            await Task.Delay(500);
        }
        throw new TimeoutException("The program did not start.");
    }

    public void StopApp()
    {
        app.Kill(true);
        app.WaitForExit();
    }

    /// <summary>
    /// Sends a signal (STOP, CONT, TERM) to the audio and version server that stubs/start.sh started.
    /// </summary>
    public void SignalServer(string signal) =>
        Process.Start("bash", new[] { "-c", $"kill -{signal} $(pgrep -P {app.Id} python3)" }).WaitForExit();

    public async Task RestartAppAsync()
    {
        StopApp();
        await StartAppAsync();
    }

    string LogFolder => Path.Combine(AppData, "files", "MetroLogs");

    /// <summary>
    /// The lines of the program's log files (MetroLog's in the app-data folder).
    /// </summary>
    public string ReadLog() => string.Concat(Directory.GetFiles(LogFolder)
        .Select(f =>
        {
            using var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            return reader.ReadToEnd();
        }));

    /// <summary>
    /// Opens the program at path in the given browser context (a new one, with empty local
    /// storage, when none is given) and waits until the reading pages are shown at their start
    /// position and, as a reader gives it time to, the page's player has loaded the recitors' files.
    /// </summary>
    public async Task<IPage> OpenAsync(string path = "", IBrowserContext context = null)
    {
        const string playerLoaded = "|loading Playlist items count:";
        int PlayersLoaded() => Directory.Exists(LogFolder) ? ReadLog().Split(playerLoaded).Length : 0;
        var before = PlayersLoaded();
        context ??= await Browser.NewContextAsync(new() { ViewportSize = new() { Width = 420, Height = 860 } });
        var page = await context.NewPageAsync();
        await page.GotoAsync(Url + path);
        await page.WaitForSelectorAsync(".pageContainer #p_1", new() { Timeout = 60000 });
        await page.WaitForFunctionAsync("() => positionShown", null, new() { Timeout = 60000 });
        for (var i = 0; i < 300 && PlayersLoaded() == before; i++)
            await Task.Delay(100);
        return page;
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
