using System.Diagnostics;
using Microsoft.Playwright;
using Xunit;

namespace Quran.Tests.Browser;

public class StartInBrowserTests
{
    /// <summary>
    /// Starts the program as the README does (stubs/start.sh) on a fresh app-data folder and opens
    /// it in chromium: the edition's first pages are shown (J1), playing downloads the recitor's
    /// file into the cache folder (J13) and highlights aya 1 then aya 2 (J12), and the log file is
    /// written (J16).
    /// </summary>
    [Fact]
    public async Task Program_StartsInChromium_ShowsThePagesAndRecitesAyaAfterAya()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "QuranMauiApp.slnx")))
            root = Path.GetDirectoryName(root);
        var appData = Directory.CreateTempSubdirectory("quran-app-").FullName;
        const string url = "http://127.0.0.1:5181";
        var start = new ProcessStartInfo("bash", Path.Combine(root, "stubs", "start.sh"))
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["QURAN_APPDATA"] = appData;
        start.Environment["QURAN_URL"] = url;
        using var program = Process.Start(start);
        program.BeginOutputReadLine();
        program.BeginErrorReadLine();
        try
        {
            using var http = new HttpClient();
            var until = DateTime.Now.AddMinutes(4);
            while (!(await http.GetAsync(url + "/_framework/blazor.webview.js").ContinueWith(t => t.IsCompletedSuccessfully && t.Result.IsSuccessStatusCode)))
            {
                Assert.True(DateTime.Now < until && !program.HasExited, "the program did not start serving " + url);
                await Task.Delay(1000);
            }

            using var playwright = await Playwright.CreateAsync();
            await using var browser = await playwright.Chromium.LaunchAsync(new() { ExecutablePath = "/usr/bin/chromium", Args = new[] { "--no-sandbox" } });
            var page = await browser.NewPageAsync(new() { ViewportSize = new() { Width = 420, Height = 860 } });
            await page.GotoAsync(url + "/");
            await page.WaitForSelectorAsync("#p_1", new() { State = WaitForSelectorState.Attached });
            await page.WaitForSelectorAsync("#p_2 .aid_1", new() { State = WaitForSelectorState.Attached });

            await page.Locator(".contextualMenu [title='تشغيل']").ClickAsync(new() { Force = true });
            await page.WaitForSelectorAsync(".aid_1.currentAudioAya", new() { State = WaitForSelectorState.Attached });
            await page.WaitForSelectorAsync(".aid_2.currentAudioAya", new() { State = WaitForSelectorState.Attached, Timeout = 10000 });
            Assert.Equal(0, await page.Locator(".aid_1.currentAudioAya").CountAsync());
            Assert.True(File.Exists(Path.Combine(appData, "cache", "Downloads", "recitor2_001.wav")));
            var log = Assert.Single(Directory.GetFiles(Path.Combine(appData, "files", "MetroLogs")));
            Assert.Contains("OnAyaAudioStarted 2", File.ReadAllText(log));
        }
        finally
        {
            Process.Start("kill", $"-TERM {program.Id}").WaitForExit();
            program.WaitForExit(60000);
            Directory.Delete(appData, true);
        }
    }
}
