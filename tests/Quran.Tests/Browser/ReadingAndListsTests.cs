/*
 * Browser tests that drive the program started by AppFixture through Playwright pages, most of
 * them opened in a fresh browser context and closed at the end. Each test opens at a page or word
 * path, or opens a list drawer through OpenListAsync, then checks where the window lands with
 * AtTopAsync and which elements carry the highlight classes. All tests share one fixture, so they
 * see the same program process and app-data folder, and the reading test's restart affects the
 * tests that follow it.
 */
using Microsoft.Playwright;
using IPage = Microsoft.Playwright.IPage;
using Xunit;

namespace Quran.Tests.Browser;

/// <summary>
/// The reader's start, reading and resuming, the pages, suras, aya and ahzab lists, and the log
/// file, run in chromium on the program started by AppFixture.
/// </summary>
[Collection("app")]
public class ReadingAndListsTests
{
    /// <summary>
    /// Shared by the "app" collection, so its program and app-data folder outlive each test.
    /// </summary>
    private readonly AppFixture fixture;

    public ReadingAndListsTests(AppFixture fixture) => this.fixture = fixture;

    /// <summary>
    /// Waits until the element is scrolled to the top of the window.
    /// </summary>
    private static Task AtTopAsync(IPage page, string selector) =>
        page.WaitForFunctionAsync("s => { const e = document.querySelector(s); return e != null && Math.abs(e.getBoundingClientRect().top) < 4; }", selector);

    /// <summary>
    /// Opens the list drawer from the bottom menu and waits for the list's tab (shown by item).
    /// </summary>
    private static async Task<IPage> OpenListAsync(AppFixture fixture, string menuImage, string item)
    {
        // No context is passed, so each list test starts with empty local storage.
        var page = await fixture.OpenAsync();
        // OpenAsync waits only for page 1; waiting for word 10 on page 2 makes sure page 2 is
        // rendered before the bottom menu is used.
        await page.WaitForSelectorAsync("#p_2 .wid_10");
        await page.ClickAsync($".bottomMenu img[src$='{menuImage}']");
        // item is appended to the tab-list selector, so it may be a CSS selector or a Playwright
        // text part such as ">> text=...".
        await page.WaitForSelectorAsync(".listModal .tab-list " + item);
        return page;
    }

    [Fact]
    public async Task Start_ShowsTheCoverAndNextPage_ThenTheRequestedPageAndWord()
    {
        var page = await fixture.OpenAsync();
        await AtTopAsync(page, "#p_1");
        Assert.Equal("مصحف برواية حفص عن عاصم", await page.InnerTextAsync("#p_1 .app-title"));
        await page.WaitForSelectorAsync("#p_2 .snum_1");
        // Word 10 must end above the window's bottom edge, so the start shows page 2's beginning
        // under the cover.
        Assert.True(await page.EvalOnSelectorAsync<bool>("#p_2 .wid_10", "e => e.getBoundingClientRect().bottom < innerHeight"));
        Assert.Equal("ٱلۡحَمۡدُ", await page.InnerTextAsync("#p_2 .wid_10"));
        await page.Context.CloseAsync();

        // The path "3/" opens page 3, and "4/120" further down opens page 4 with word id 120 at
        // the top.
        page = await fixture.OpenAsync("3/");
        await AtTopAsync(page, "#p_3");
        Assert.Equal("سورة البقرة", (await page.InnerTextAsync("#p_3 .suraTitle")).Trim());
        await page.Context.CloseAsync();

        page = await fixture.OpenAsync("4/120");
        await AtTopAsync(page, ".wid_120");
        Assert.Equal("وَعَلَىٰٓ", await page.InnerTextAsync("#p_4 .wid_120"));
        await page.Context.CloseAsync();
    }

    [Fact]
    public async Task Reading_LoadsFurtherPagesAndStoresTheFirstVisibleWord_ARestartResumesThere()
    {
        // One context is kept for the whole test, so local storage (the settings and the stored
        // first visible word) survives page closes and the restart.
        var context = await fixture.Browser.NewContextAsync(new() { ViewportSize = new() { Width = 420, Height = 860 } });
        var page = await fixture.OpenAsync("", context);
        // At the largest font (3rem) the window around page 1 is pages 1-3, so 4 and 5 wait.
        for (var i = 0; i < 10; i++)
            await page.ClickAsync(".bottomMenu img[src$='font_increase.svg']");
        // The regex needs "3rem" preceded by a character other than a dot, so a stored "1.3rem"
        // does not match.
        await page.WaitForFunctionAsync("() => /[^.]3rem/.test(localStorage.getItem('UsersSettings'))");
        await page.CloseAsync();
        page = await fixture.OpenAsync("", context);
        await page.WaitForSelectorAsync("#p_3 .snum_2");
        // Page 5 is still a placeholder because at this font it lies outside the loaded window.
        Assert.Equal(1, await page.Locator("#p_5 .emptyPage").CountAsync());

        // Scrolls into page 5, some lines past its start (word 300).
        for (var i = 0; i < 60 && await page.EvaluateAsync<int>("() => +localStorage.getItem('FirstVisibleWord')") < 300; i++)
        {
            // At most 60 steps of 400 px, stopping once the stored word id reaches 300; the 150 ms
            // pause lets the page store the new position.
            await page.Mouse.WheelAsync(0, 400);
            await page.WaitForTimeoutAsync(150);
        }
        Assert.Equal(0, await page.Locator("#p_5 .emptyPage").CountAsync());
        // The stored word is the one at the top of the window.
        var stored = await page.WaitForFunctionAsync(@"() => {
            const w = localStorage.getItem('FirstVisibleWord'), e = document.querySelector('.wid_' + w);
            if (w == null || w == '0' || e == null) return null;
            const r = e.getBoundingClientRect();
            return r.bottom > 0 && r.top < 100 && localStorage.getItem('FirstVisibleWordPage') == e.closest('.page').id.substring(2) ? w : null;
        }");
        // The function returns null until the stored word lies within 100 px of the top and its
        // page matches FirstVisibleWordPage, e.g. "p_5".substring(2) gives "5"; the handle then
        // holds that word id.
        var word = await stored.JsonValueAsync<string>();
        await page.CloseAsync();

        // Each start shows the stored word at the top and keeps it stored.
        await fixture.RestartAppAsync();
        // Two openings check that resuming does not overwrite the stored word; the 2.5 s wait
        // gives any later store time to happen before the comparison.
        for (var i = 0; i < 2; i++)
        {
            page = await fixture.OpenAsync("", context);
            await AtTopAsync(page, ".wid_" + word);
            await page.WaitForTimeoutAsync(2500);
            Assert.Equal(word, await page.EvaluateAsync<string>("() => localStorage.getItem('FirstVisibleWord')"));
            await page.CloseAsync();
        }
        await context.CloseAsync();
    }

    [Fact]
    public async Task PagesList_FiltersByTypedNumber_AndAClickGoesToThePage()
    {
        var page = await OpenListAsync(fixture, "pages_list.svg", ">> text=الصفحة رقم : 5");
        // The sample has five pages, so the unfiltered list holds five rows.
        Assert.Equal(5, await page.Locator(".listModal .tab-list > div").CountAsync());
        await page.FillAsync(".listModal input", "4");
        // The wait lets the filter re-render before the single remaining row is clicked.
        await page.WaitForFunctionAsync("() => document.querySelectorAll('.listModal .tab-list > div').length == 1");
        await page.ClickAsync(".listModal .tab-list > div >> text=الصفحة رقم : 4");
        await AtTopAsync(page, "#p_4");
        await page.Context.CloseAsync();
    }

    [Fact]
    public async Task SuratList_FiltersByNameOrNumber_AndAClickGoesToTheHighlightedTitle()
    {
        var page = await OpenListAsync(fixture, "sowar_list.svg", ">> text=/البقرة/");
        var items = page.Locator(".listModal .tab-list .mud-typography-subtitle1");
        // The sample holds two suras.
        Assert.Equal(2, await items.CountAsync());
        await page.FillAsync(".listModal input", "الفاتحة");
        await page.WaitForFunctionAsync("() => document.querySelectorAll('.listModal .tab-list .mud-typography-subtitle1').length == 1");
        Assert.Contains("1 - سورة الفاتحة", await items.InnerTextAsync());
        await page.FillAsync(".listModal input", "2");
        await page.WaitForSelectorAsync(".listModal .tab-list .mud-typography-subtitle1 >> text=/البقرة/");
        Assert.Equal(1, await items.CountAsync());
        await items.ClickAsync();
        // The title of sura 2 is scrolled to the top and is the only element marked toHighlight.
        await AtTopAsync(page, ".snum_2.toHighlight");
        Assert.Equal(1, await page.Locator(".toHighlight").CountAsync());
        await page.Context.CloseAsync();
    }

    [Fact]
    public async Task AyaDialog_StepsByTenWithinTheSura_AndGoJumpsToTheHighlightedAya()
    {
        var page = await OpenListAsync(fixture, "sowar_list.svg", ">> text=/البقرة/");
        // Nth(1) picks the second sura's go-to-aya icon, al-Baqara's.
        await page.Locator(".listModal img[src$='aya_go.svg']").Nth(1).ClickAsync();
        var dialog = page.Locator(".mud-dialog");
        await Assertions.Expect(dialog).ToContainTextAsync("عدد آياتها 24");
        var number = dialog.Locator("input");
        Assert.Equal("1", await number.InputValueAsync());
        // Worked through: 1 then +10 gives 11, +10 gives 21, a third +10 would give 31 and stays
        // 21, and -10 gives 11.
        foreach (var (button, expected) in new[] { ("10+", "11"), ("10+", "21"), ("10+", "21"), ("10-", "11") })
        {
            // 31 is past al-Baqara's 24 ayat in the sample: the step is refused.
            await dialog.Locator("button", new() { HasText = button }).ClickAsync();
            await Assertions.Expect(number).ToHaveValueAsync(expected);
        }
        await number.FillAsync("17");
        // Tab leaves the field, so the typed 17 is taken before the go button is pressed.
        await number.PressAsync("Tab");
        await dialog.Locator("button", new() { HasText = "انتقل إلى الآية" }).ClickAsync();
        // Aya 17 of al-Baqara has global id 24 (7 ayas of al-Fatiha plus 17); only its number
        // marker is highlighted, and aya 23 is not.
        await AtTopAsync(page, ".aid_24");
        Assert.Equal("١٧", await page.InnerTextAsync(".an_17.aid_24.toHighlight"));
        Assert.Equal(0, await page.Locator(".aid_23.toHighlight").CountAsync());
        await page.Context.CloseAsync();
    }

    [Fact]
    public async Task AhzabList_ShowsHizbsWithTheirFirstWords_FiltersByNumber_AndAClickGoesToThePart()
    {
        var page = await OpenListAsync(fixture, "ahzab_list.svg", ".word-quran-list");
        var items = page.Locator(".listModal .tab-list > div");
        // The sample's part markers 1-5 lie in hizb 1, so it is the only one listed.
        Assert.Equal(1, await items.CountAsync());
        Assert.StartsWith("الحزب 1", await items.InnerTextAsync());
        // The listed first words must begin with words 5 and 6 of page 2, joined by one space.
        Assert.StartsWith(await page.InnerTextAsync("#p_2 .wid_5") + " " + await page.InnerTextAsync("#p_2 .wid_6"), await items.Locator(".word-quran-list").InnerTextAsync());
        await page.FillAsync(".listModal input", "2");
        // Filtering by "2" matches no hizb, and "1" brings the single row back.
        await Assertions.Expect(items).ToHaveCountAsync(0);
        await page.FillAsync(".listModal input", "1");
        await Assertions.Expect(items).ToHaveCountAsync(1);
        await items.ClickAsync();
        // The click scrolls to word 5, the part's first word, which carries the background
        // highlight.
        await AtTopAsync(page, ".wid_5.toHighlightBG");
        await page.Context.CloseAsync();
    }

    [Fact]
    public async Task Logs_TheLogFileHoldsTheStartUpLines()
    {
        var page = await fixture.OpenAsync();
        await page.Context.CloseAsync();
        // ReadLog joins every MetroLog file in the shared app-data folder, so it holds the lines
        // of all starts so far, not only this test's.
        var log = fixture.ReadLog();
        Assert.Contains("|Information|QuranMauiApp.Data.DbManager|DbManager is started.", log);
        Assert.Contains("|Information|QuranMauiApp.Data.DbManager|New db 1.0.0 has been saved to local storage.", log);
        // pagescount:5 agrees with the five pages counted in the pages list test.
        Assert.Contains("|Information|quranRCL.Shared.QuranApp|QuranApp OnInitializedAsync started. pagescount:5", log);
    }
}
