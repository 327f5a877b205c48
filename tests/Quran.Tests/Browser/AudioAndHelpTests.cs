using System.Text.Json;
using Microsoft.Playwright;
using IPage = Microsoft.Playwright.IPage;
using Xunit;

namespace Quran.Tests.Browser;

/// <summary>
/// Recitation, its downloads, the help drawer and version check and the contextual menu, as a
/// reader uses them in chromium. Ayas are named by their global id (class aid_N): al-Fatiha is
/// 1-7, al-Baqara 1-24 are 8-31; a recitor's first file holds ayas 1-23, the second 24-31, 2 s an
/// aya.
/// </summary>
[Collection("app")]
public class AudioAndHelpTests
{
    readonly AppFixture app;

    public AudioAndHelpTests(AppFixture app) => this.app = app;

    string Downloads => Path.Combine(app.AppData, "cache", "Downloads");

    /// <summary>
    /// Waits until aya is the one highlighted as playing.
    /// </summary>
    static Task PlayingAsync(IPage page, int aya, int timeout = 10000) =>
        page.WaitForSelectorAsync($".aid_{aya}.currentAudioAya", new() { State = WaitForSelectorState.Attached, Timeout = timeout });

    const string Highlighted = @"[...new Set([...document.querySelectorAll('.currentAudioAya')].map(e => e.className.match(/aid_\d+/)[0]))].join()";

    static Task<string> HighlightedAsync(IPage page) => page.EvaluateAsync<string>("() => " + Highlighted);

    static ILocator DrawerButton(IPage page, string label) =>
        page.Locator(".audioMenu").GetByRole(AriaRole.Button, new() { Name = label, Exact = true });

    static Task DrawerAsync(IPage page, string label) => DrawerButton(page, label).ClickAsync();

    /// <summary>
    /// Keeps in the page the time each aya is highlighted, as it happens.
    /// </summary>
    static Task LogAyasAsync(IPage page) => page.EvaluateAsync(@"() => {
        window.ayaLog = []; let last = '';
        new MutationObserver(() => {
            const now = " + Highlighted + @";
            if (now != last) window.ayaLog.push([last = now, performance.now()]);
        }).observe(document.body, { subtree: true, childList: true, attributes: true, attributeFilter: ['class'] });
    }");

    /// <summary>
    /// Waits until aya is playing, presses the audio menu's buttons from within the page the given
    /// seconds after it was highlighted, so that no round trip to the test makes a press late, and
    /// gives the time, in seconds of the page's clock, the aya was highlighted.
    /// </summary>
    static async Task<double> PressAtAsync(IPage page, int aya, double seconds, params string[] labels)
    {
        await PlayingAsync(page, aya, 15000);
        var buttons = new List<IElementHandle>();
        foreach (var label in labels)
            buttons.Add(await DrawerButton(page, label).ElementHandleAsync());
        return await page.EvaluateAsync<double>(@"([aid, ms, buttons]) => new Promise(done => {
            const seen = window.ayaLog.findLast(e => e[0] == aid)[1];
            setTimeout(() => { buttons.forEach(b => b.click()); done(seen / 1000); }, seen + ms - performance.now());
        })", new object[] { $"aid_{aya}", seconds * 1000, buttons });
    }

    /// <summary>
    /// With no word selected, playing from the selected aya does nothing; recitor 1 chosen in the
    /// audio menu recites from the selected word's aya; next, previous,
    /// pause and play (it resumes), repeat, rewind, fast forward and stop act; the highlight moves
    /// aya after aya, into page 5 and the recitor's second file, fetched when reached.
    /// </summary>
    [Fact]
    public async Task Recitation_FromTheChosenRecitor_ControlsAct_FollowsAyaAfterAyaIntoTheNextPageAndFile()
    {
        var page = await app.OpenAsync("4/");
        try
        {
            // With no word selected, nothing plays and the program goes on.
            var other = page.Locator("#p_4 .aid_22").First;
            await other.ClickAsync();
            await other.ClickAsync();
            await page.ClickAsync(".contextualMenu [title='من الآية المحددة']");
            await Task.Delay(1500);
            Assert.Equal("", await HighlightedAsync(page));

            await page.Locator("#p_4 .aid_20").First.ClickAsync();
            await page.ClickAsync(".bottomMenu img[src*='play_menu']");
            await page.ClickAsync(".audioMenu .mud-select");
            await page.ClickAsync(".mud-popover-open .mud-list-item:has-text('recitor1')");
            await DrawerAsync(page, "من الآية المحددة");
            await PlayingAsync(page, 20, 20000);
            Assert.True(File.Exists(Path.Combine(Downloads, "recitor1_001.wav")));
            // Stopped, then played again from the same aya, it goes on.
            await DrawerAsync(page, "إيقاف");
            await DrawerAsync(page, "من الآية المحددة");
            await PlayingAsync(page, 21, 4000);

            // Paused, nothing moves (an aya lasts 2 s); next and previous act even then, and
            // play resumes.
            await DrawerAsync(page, "إيقاف مؤقت");
            await Task.Delay(2500);
            Assert.Equal("aid_21", await HighlightedAsync(page));
            await DrawerAsync(page, "الآية التالية");
            await PlayingAsync(page, 22, 4000);
            await DrawerAsync(page, "الآية السابقة");
            await PlayingAsync(page, 21, 4000);
            Assert.Equal("aid_21", await HighlightedAsync(page));
            // The buttons pressed against the clock are pressed by the page itself.
            await LogAyasAsync(page);
            await DrawerAsync(page, "إيقاف مؤقت");
            await DrawerAsync(page, "تشغيل");

            // Repeat and rewind, 1 s into an aya, go back to its start: the next one comes late,
            // after aya 23 the first aya of the second file, on page 5.
            var seen = await PressAtAsync(page, 22, 1, "إعادة الآية");
            var next = await PressAtAsync(page, 23, 1, "ترجيع");
            Assert.InRange(next - seen, 2.6, 4.6);
            // Rewind and fast forward are pressed together as soon as aya 24 shows: rewound to
            // its start, the 3 s step must land inside aya 25 (2 s to 4 s of the file), on page 5;
            // after stop nothing moves.
            Assert.InRange(await PressAtAsync(page, 24, 0, "ترجيع", "تقديم") - next, 2.6, 15);
            await PlayingAsync(page, 25, 4000);
            Assert.Equal("aid_25", await HighlightedAsync(page));
            var box = await page.Locator("#p_5 .aid_25").First.BoundingBoxAsync();
            Assert.InRange(box.Y, 0, 860 - box.Height);
            Assert.True(File.Exists(Path.Combine(Downloads, "recitor1_002.wav")));
            await DrawerAsync(page, "إيقاف");
            var stopped = await HighlightedAsync(page);
            await Task.Delay(2500);
            Assert.Equal(stopped, await HighlightedAsync(page));
        }
        finally
        {
            await page.Context.CloseAsync();
        }
    }

    /// <summary>
    /// A list tab picked by hand stays while a recitation goes on aya after aya behind the drawer.
    /// </summary>
    [Fact]
    public async Task Lists_ATabPickedByHandStaysWhileAyasArePlayed()
    {
        var page = await app.OpenAsync();
        await page.ClickAsync(".contextualMenu [title='تشغيل']");
        await PlayingAsync(page, 1, 20000);
        await page.ClickAsync(".bottomMenu img[src$='pages_list.svg']");
        await page.ClickAsync(".listModal .mud-tab:has-text('السور')");
        // The next aya's start renders the page behind the drawer again.
        var playing = await HighlightedAsync(page);
        await page.WaitForFunctionAsync("a => !['', a].includes(" + Highlighted + ")", playing, new() { Timeout = 4000 });
        await page.WaitForTimeoutAsync(500);
        Assert.Equal("السور", await page.InnerTextAsync(".listModal .mud-tab-active"));
        await page.DispatchEventAsync(".contextualMenu [title='إيقاف']", "click");
        await page.Context.CloseAsync();
    }

    /// <summary>
    /// With the default recitor's file not yet local, play queues it in the downloads manager
    /// (message and cancel button), which fetches it from the audio server into the cache folder
    /// and drops it; then al-Fatiha's first aya plays. A download started from the open audio menu
    /// is cancelled there.
    /// </summary>
    [Fact]
    public async Task AudioDownload_ShowsInTheManager_FetchesTheFileIntoTheCache_ThenPlays()
    {
        foreach (var file in Directory.GetFiles(Downloads, "*recitor2_*"))
            File.Delete(file);
        var page = await app.OpenAsync();
        try
        {
            await page.WaitForSelectorAsync(".dwManager", new() { State = WaitForSelectorState.Attached });
            // Records every state the manager shows, however briefly.
            await page.EvaluateAsync(@"() => {
                window.dwSeen = [];
                const dw = document.querySelector('.dwManager');
                new MutationObserver(() => window.dwSeen.push(dw.innerText.trim() + (dw.querySelector('.DonwloadButtons-Cancel') ? ' [cancel]' : '')))
                    .observe(dw, { subtree: true, childList: true, characterData: true });
            }");
            await page.ClickAsync(".contextualMenu [title='تشغيل']");
            await PlayingAsync(page, 1, 20000);
            Assert.Contains("جارٍ تحميل الملف الصوتي ... [cancel]", await page.EvaluateAsync<string[]>("() => window.dwSeen"));
            Assert.Equal(0, await page.Locator(".dwManager .DonwloadButtons-Cancel").CountAsync());
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppFixture.RepoRoot, "stubs", "server", "audio", "recitor2", "recitor2_001.wav")),
                File.ReadAllBytes(Path.Combine(Downloads, "recitor2_001.wav")));
            Assert.False(File.Exists(Path.Combine(Downloads, "_recitor2_001.wav")));
            await page.ClickAsync(".contextualMenu [title='إيقاف']");
            await page.Context.CloseAsync();

            // Started from the open audio menu while the server holds the file back, a download
            // shows above the menu and is cancelled there.
            File.Delete(Path.Combine(Downloads, "recitor2_001.wav"));
            page = await app.OpenAsync();
            await page.ClickAsync(".bottomMenu img[src*='play_menu']");
            app.SignalServer("STOP");
            try
            {
                await DrawerAsync(page, "من أول آية ظاهرة");
                await page.ClickAsync(".dwManager .DonwloadButtons-Cancel");
            }
            finally
            {
                app.SignalServer("CONT");
            }
            await page.WaitForFunctionAsync("() => document.querySelector('.dwManager').innerText.trim() == ''");
            Assert.False(File.Exists(Path.Combine(Downloads, "recitor2_001.wav")));
        }
        finally
        {
            await page.Context.CloseAsync();
        }
    }

    /// <summary>
    /// The host stands in for Android, so the start checks the version in the background; the
    /// help drawer shows that version from stubs/server/version.json, opens the edition's
    /// description and the certificate, and its manual check tells of the newer version again, or,
    /// with the server out of reach, leaves the page working.
    /// </summary>
    [Fact]
    public async Task HelpDrawer_OpensBothDialogs_AndTellsOfTheNewerVersion()
    {
        using var versions = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppFixture.RepoRoot, "stubs", "server", "version.json")));
        var android = versions.RootElement.EnumerateArray().Single(z => z.GetProperty("Platform").GetString() == "Android");
        var newer = "يتوفر إصدار جديد: " + android.GetProperty("VersionName").GetString();
        var page = await app.OpenAsync();
        try
        {
            var snackbar = page.Locator(".mud-snackbar");
            await snackbar.Filter(new() { HasText = newer }).WaitForAsync(new() { Timeout = 20000 });
            await snackbar.Locator("button").ClickAsync();
            await snackbar.WaitForAsync(new() { State = WaitForSelectorState.Detached });

            await page.ClickAsync(".bottomMenu img[src*='help.svg']");
            var drawer = page.Locator(".helpMenu");
            await drawer.GetByText("آخر إصدار: " + android.GetProperty("VersionName").GetString()).WaitForAsync();
            Assert.Contains(android.GetProperty("Message").GetString(), await drawer.InnerTextAsync());

            await drawer.GetByText("التعريف بالمصحف المحمدي الرقمي").ClickAsync();
            await page.Locator(".mud-dialog").GetByText("التعريف بالمصحف المحمدي الرقمي").First.WaitForAsync();
            await page.ClickAsync(".mud-dialog .mud-button-close");
            await page.Locator(".mud-dialog").WaitForAsync(new() { State = WaitForSelectorState.Detached });
            await drawer.GetByText("الشهادة").ClickAsync();
            var certificate = page.Locator(".mud-dialog img[src*='attestation']");
            await certificate.WaitForAsync();
            Assert.True(await certificate.EvaluateAsync<bool>("img => img.complete && img.naturalWidth > 0"));
            await page.ClickAsync(".mud-dialog .mud-button-close");
            await page.Locator(".mud-dialog").WaitForAsync(new() { State = WaitForSelectorState.Detached });

            await drawer.GetByText("التحقق من وجود إصدار جديد").ClickAsync();
            await snackbar.Filter(new() { HasText = newer }).WaitForAsync();

            // With the version server out of reach, the check fails and the page goes on working.
            app.SignalServer("TERM");
            await drawer.GetByText("التحقق من وجود إصدار جديد").ClickAsync();
            await Task.Delay(1000);
            await drawer.GetByText("الشهادة").ClickAsync();
            await certificate.WaitForAsync();
            Assert.False(await page.Locator("#blazor-error-ui").IsVisibleAsync());
        }
        finally
        {
            await page.Context.CloseAsync();
            await app.RestartAppAsync();
        }
    }

    /// <summary>
    /// The floating menu plays from the first visible aya; its last button turns the selection
    /// handles on (words can be selected as text) and off.
    /// </summary>
    [Fact]
    public async Task ContextualMenu_AudioControlsAct_AndItsButtonTogglesTheSelectionHandles()
    {
        var page = await app.OpenAsync("3/");
        try
        {
            await page.WaitForFunctionAsync("() => lastReported.pageNum == 3");
            await page.ClickAsync(".contextualMenu [title='من أول آية ظاهرة']");
            await page.WaitForSelectorAsync("#p_3 .currentAudioAya", new() { State = WaitForSelectorState.Attached, Timeout = 20000 });
            await page.ClickAsync(".contextualMenu [title='إيقاف']");

            async Task<string> SelectByDragAsync()
            {
                var from = await page.Locator("#p_3 .aid_9").Nth(0).BoundingBoxAsync();
                var to = await page.Locator("#p_3 .aid_9").Nth(2).BoundingBoxAsync();
                await page.Mouse.MoveAsync(from.X + from.Width - 2, from.Y + from.Height / 2);
                await page.Mouse.DownAsync();
                await page.Mouse.MoveAsync(to.X + 2, to.Y + to.Height / 2, new() { Steps = 5 });
                await page.Mouse.UpAsync();
                return await page.EvaluateAsync<string>("() => window.getSelection().toString().trim()");
            }
            await page.ClickAsync("#toggleSelectors");
            await page.WaitForSelectorAsync("body.selectorsOn");
            Assert.NotEqual("", await SelectByDragAsync());
            await page.ClickAsync("#toggleSelectors");
            await page.WaitForSelectorAsync("body:not(.selectorsOn)");
            Assert.Equal("", await SelectByDragAsync());
        }
        finally
        {
            await page.Context.CloseAsync();
        }
    }
}
