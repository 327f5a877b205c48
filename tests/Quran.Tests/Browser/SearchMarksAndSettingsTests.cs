/*
 * Drives the reader app in a browser through the shared AppFixture: each test opens a page, acts
 * on it through the bottom menu, panels and dialogs, and checks the DOM, computed styles, local
 * storage and the scroll position. The private helpers send menu clicks, wait for snackbar
 * messages, read CSS variables, test whether an element is in view and measure scrolling. Each
 * test closes the context it used when it ends.
 */
using Microsoft.Playwright;
using Xunit;
using IPage = Microsoft.Playwright.IPage;

namespace Quran.Tests.Browser;

/// <summary>
/// Search, word selection, bookmarks, display settings and reading auto-scroll, used in
/// chromium as a reader uses them.
/// </summary>
[Collection("app")]
public class SearchMarksAndSettingsTests
{
    /// <summary>
    /// xUnit supplies this from the "app" collection, so every class in that collection shares one
    /// instance and their tests run one after another, not in parallel.
    /// </summary>
    private readonly AppFixture app;

    public SearchMarksAndSettingsTests(AppFixture app) => this.app = app;

    /// <summary>Clicks a bottom menu button, even under a message that has not faded yet.</summary>
    private static Task MenuAsync(IPage page, string icon) => page.DispatchEventAsync($"img[src$='menu/{icon}.svg']", "click");

    /// <summary>
    /// Waits up to 15 seconds for a snackbar holding the text. The text is placed inside a
    /// double-quoted selector, so it must not itself contain a double quote.
    /// </summary>
    private static Task WaitTextAsync(IPage page, string text) => page.WaitForSelectorAsync($".mud-snackbar:has-text(\"{text}\")", new() { Timeout = 15000 });

    /// <summary>
    /// Reads a custom property from the root element's computed style. The value is trimmed because
    /// custom property values keep their leading whitespace, so "--quran-font-color" compares as
    /// "#ffffff".
    /// </summary>
    private static Task<string> CssAsync(IPage page, string name) =>
        page.EvaluateAsync<string>("n => getComputedStyle(document.documentElement).getPropertyValue(n).trim()", name);

    /// <summary>The element is on screen, at most a pixel above its top, as a jump leaves it.</summary>
    private const string InView = "s => { const r = document.querySelector(s)?.getBoundingClientRect(); return r != null && r.top > -2 && r.bottom < innerHeight; }";

    /// <summary>
    /// Records scrollY, waits the given milliseconds inside the page and returns the rounded
    /// distance scrolled. A positive value means the page moved down, and 0 means it stayed still
    /// for the whole wait.
    /// </summary>
    private static Task<int> MovedAsync(IPage page, int ms) =>
        page.EvaluateAsync<int>("ms => { const a = scrollY; return new Promise(r => setTimeout(() => r(Math.round(scrollY - a)), ms)); }", ms);

    /// <summary>
    /// A loose search ranks whole-word hits before partial ones and highlights the words; exact
    /// words drop the partial hits; the mushaf script search finds script words, exact ones too at
    /// the start of an aya; one letter finds nothing; a click on a result goes to its aya, highlighted.
    /// </summary>
    [Fact]
    public async Task Search_RanksAndHighlightsPlainExactAndScriptResults_AndAClickGoesToTheAya()
    {
        var page = await app.OpenAsync();
        await MenuAsync(page, "search");
        // The panel is the result list's parent element, so the input and the count label are
        // looked up only inside the search panel.
        var panel = page.Locator(".search-result-list").Locator("xpath=..");
        var input = panel.Locator("input").First;
        var results = page.Locator(".search-result-list > div");
        // The quoted text= selector is an exact match, so waiting for a count of 1 does not also
        // accept the label for a count of 10.
        async Task SearchAsync(string text, int count)
        {
            await input.FillAsync(text);
            await input.PressAsync("End");
            await panel.Locator($"text=\"عدد نتائج البحث {count}\"").WaitForAsync();
        }

        await SearchAsync("الله", 10);
        var plain = await results.Locator(".txt-word-quran-list").AllInnerTextsAsync();
        // Each text is padded with spaces so a whole word at its start or end still matches. Here
        // the first 8 of the 10 results contain the word whole, and the last 2 contain it only as
        // part of a longer word.
        Assert.All(plain.Take(8), t => Assert.Contains(" الله ", " " + t + " "));
        Assert.All(plain.Skip(8), t => Assert.DoesNotContain(" الله ", " " + t + " "));
        // There are 11 highlights across the 10 results, so highlights are counted per word, not
        // per result.
        Assert.Equal(11, await results.Locator(".txt-word-quran-list .search-words-highlight").CountAsync());

        // Turning exact words on leaves only the 8 whole-word hits, and turning it off again
        // brings back all 10.
        await panel.Locator("text=كلمات مطابقة").ClickAsync();
        await panel.Locator("text=\"عدد نتائج البحث 8\"").WaitForAsync();
        await panel.Locator("text=كلمات مطابقة").ClickAsync();
        await panel.Locator("text=\"عدد نتائج البحث 10\"").WaitForAsync();
        await SearchAsync("ب", 0);
        Assert.Equal(0, await results.CountAsync());

        await panel.Locator("text=خط المصحف").ClickAsync();
        await SearchAsync("\u0671\u0644\u0631\u0651\u064e\u062d\u0650\u064a\u0645\u0650", 2);
        // Script results have no plain-text list. Their highlights sit under .wordsearch instead,
        // and both hits are on page 2.
        Assert.Equal(0, await results.Locator(".txt-word-quran-list").CountAsync());
        Assert.Equal(new[] { "الصفحة 2", "الصفحة 2" }, await results.Locator("p:has-text('الصفحة')").AllInnerTextsAsync());
        Assert.Equal(2, await results.Locator(".wordsearch .search-words-highlight").CountAsync());
        // Exact words is turned on here and stays on for the rest of the test, including the plain
        // search after script mode is turned off.
        await panel.Locator("text=كلمات مطابقة").ClickAsync();
        await SearchAsync("\u0630\u064e\u0670\u0644\u0650\u0643\u064e", 1);
        Assert.Contains("الصفحة 3", await results.First.InnerTextAsync());
        await panel.Locator("text=خط المصحف").ClickAsync();

        await SearchAsync("يستهزئ", 1);
        Assert.Contains("الصفحة 4", await results.First.InnerTextAsync());
        await results.First.ClickAsync();
        // Waits for the highlighted target on page 4 to satisfy InView. A missing element makes
        // InView false, so the wait keeps polling until it appears.
        await page.WaitForFunctionAsync(InView, "#p_4 .aid_22.toHighlight");
        await page.Context.CloseAsync();
    }

    /// <summary>
    /// Tapping a word shows its sura, hizb and part in the top bar, the copy button copies it, and
    /// tapping it again hides the bar.
    /// </summary>
    [Fact]
    public async Task WordSelection_ShowsSuraHizbAndPartInTheTopBar_CopiesTheWord_AndHidesOnASecondTap()
    {
        // This test uses its own 420 by 860 context with clipboard permissions, so the copied text
        // can be read back from the clipboard below.
        var context = await app.Browser.NewContextAsync(new() { ViewportSize = new() { Width = 420, Height = 860 }, Permissions = new[] { "clipboard-read", "clipboard-write" } });
        var page = await app.OpenAsync("", context);
        var top = page.Locator(".topViewAdditionnalData");
        Assert.False(await top.IsVisibleAsync());

        var fatiha = page.Locator("#p_2 .wid_20");
        await fatiha.ClickAsync();
        await page.Locator(".topView-sura:has-text('سورة الفاتحة')").WaitForAsync();
        Assert.Equal("الحزب 1", await page.InnerTextAsync(".topView-hizb"));
        Assert.Contains("ثمن 1/8", await page.InnerTextAsync(".topView-part"));
        // The visible text names the fraction, while the title always counts in eighths: the
        // second word below shows "ربع 1/4" but has the title "2/8".
        Assert.Equal("1/8", await page.GetAttributeAsync(".topView-part", "title"));
        var baqara = page.Locator("#p_3 .wid_62");
        await baqara.ClickAsync();
        await page.Locator(".topView-sura:has-text('سورة البقرة')").WaitForAsync();
        Assert.Equal("الحزب 1", await page.InnerTextAsync(".topView-hizb"));
        Assert.Contains("ربع 1/4", await page.InnerTextAsync(".topView-part"));
        Assert.Equal("2/8", await page.GetAttributeAsync(".topView-part", "title"));
        // Only one word stays selected, so selecting a second word moves the selection rather than
        // adding to it.
        Assert.Equal(1, await page.Locator(".selectedWord").CountAsync());

        // Force skips the actionability checks on the copy button.
        await page.ClickAsync("#copyButton", new() { Force = true });
        await page.WaitForFunctionAsync("async w => (await navigator.clipboard.readText()) == w", await baqara.InnerTextAsync());

        await baqara.ClickAsync();
        await top.WaitForAsync(new() { State = WaitForSelectorState.Hidden });
        Assert.Equal(0, await page.Locator(".selectedWord").CountAsync());
        await context.CloseAsync();
    }

    /// <summary>
    /// An empty mark's jump is refused; marks are saved at the selected word and at the first
    /// visible word, shown on the pages, kept in local storage with their preview, sura, aya and
    /// page, and jumped to; the management dialog refuses an empty title and adds, renames,
    /// clears and deletes, each change shown on the pages, but never deletes the last mark.
    /// </summary>
    [Fact]
    public async Task Marks_AreSavedShownKeptJumpedToAndManaged()
    {
        var page = await app.OpenAsync();
        var list = page.Locator(".marks-list-modal");
        // Waits for the list to be detached, so the next step never acts on a dialog that is still
        // closing.
        async Task PickAsync(string icon, string title)
        {
            await MenuAsync(page, icon);
            await list.Locator(".mud-list-item", new() { HasText = title }).ClickAsync();
            await list.WaitForAsync(new() { State = WaitForSelectorState.Detached });
        }
        var onPage2 = page.Locator("#p_2 .wid_20.quranMark[data-mark='تلاوة']");
        var onPage4 = page.Locator("#p_4 .quranMark[data-mark='حفظ']");

        await PickAsync("mark_go", "تلاوة");
        await WaitTextAsync(page, "العلامة فارغة.");

        // Clicking a word selects it, so this mark is saved at that word. Clicking it again at the
        // next step clears the selection, so the second mark is taken from the first visible word
        // on page 4.
        await page.ClickAsync("#p_2 .wid_20");
        await PickAsync("save_mark", "تلاوة");
        await onPage2.WaitForAsync();
        await page.ClickAsync("#p_2 .wid_20");
        await page.EvalOnSelectorAsync("#p_4", "p => p.scrollIntoView()");
        // Gives the scroll time to finish before the first visible word is read.
        await page.WaitForTimeoutAsync(1000);
        await PickAsync("save_mark", "حفظ");
        await onPage4.WaitForAsync();
        // The marks are written to local storage after they are shown.
        await page.WaitForFunctionAsync("() => JSON.parse(JSON.parse(localStorage.getItem('Mark')) || '[]').filter(m => m.PageNum > 0).length == 2");

        await page.ReloadAsync();
        // Waits for Attached rather than Visible because the marked words need not be on screen
        // after the reload. The first wait allows 60 seconds for the app to start.
        await onPage2.WaitForAsync(new() { State = WaitForSelectorState.Attached, Timeout = 60000 });
        await onPage4.WaitForAsync(new() { State = WaitForSelectorState.Attached });
        await MenuAsync(page, "mark_go");
        // Waiting for the fourth item ensures the list has rendered before all item texts are
        // read.
        await list.Locator(".mud-list-item").Nth(3).WaitForAsync();
        var items = await list.Locator(".mud-list-item").AllInnerTextsAsync();
        Assert.Contains("سورة الفاتحة - الآية 4 - الصفحة 2", items[0]);
        Assert.Contains("\u064a\u064e\u0648\u06e1\u0645\u0650", items[0]);
        Assert.Contains("سورة البقرة - الآية 6 - الصفحة 4", items[1]);
        await list.Locator(".mud-list-item", new() { HasText = "تلاوة" }).ClickAsync();
        await page.WaitForFunctionAsync(InView, "#p_2 .wid_20");

        await MenuAsync(page, "mark_go");
        await page.ClickAsync("text=إدارة العلامات");
        var crud = page.Locator(".marks-crud-modal");
        var titles = crud.Locator(".marks-list-title");
        ILocator Row(string title) => crud.Locator(".mud-list-item", new() { HasText = title });
        // The save button is taken to be the first filled button in the dialog, and it is used for
        // both adding and renaming.
        var save = crud.Locator("button.mud-button-filled").First;
        await crud.Locator("button", new() { HasText = "إضافة علامة" }).First.ClickAsync();
        await save.ClickAsync();
        await WaitTextAsync(page, "عنوان العلامة فارغ.");
        await crud.Locator("input").First.FillAsync("ختمة");
        await save.ClickAsync();
        await Row("ختمة").WaitForAsync();
        // In each row, button 0 renames, button 1 deletes and button 2 clears the mark's position.
        await Row("ورد يومي").Locator("button").Nth(0).ClickAsync();
        await crud.Locator("input").First.FillAsync("مراجعة");
        await save.ClickAsync();
        await Row("مراجعة").WaitForAsync();
        // A rename cancelled leaves the title as it was.
        await Row("مراجعة").Locator("button").Nth(0).ClickAsync();
        await crud.Locator("input").First.FillAsync("ملغاة");
        await crud.Locator("button", new() { HasText = "إلغاء" }).ClickAsync();
        await Row("مراجعة").WaitForAsync();
        // The renamed title keeps its place in the list and the added title goes last, giving the
        // order تلاوة, حفظ, مراجعة, قيام, ختمة.
        Assert.Equal(new[] { "تلاوة", "حفظ", "مراجعة", "قيام", "ختمة" }, await titles.AllInnerTextsAsync());

        // Clearing a mark removes it from the pages but keeps its row in the list.
        await Row("تلاوة").Locator("button").Nth(2).ClickAsync();
        await onPage2.WaitForAsync(new() { State = WaitForSelectorState.Detached });
        foreach (var title in new[] { "حفظ", "مراجعة", "قيام", "ختمة" })
        {
            await Row(title).Locator("button").Nth(1).ClickAsync();
            await Row(title).WaitForAsync(new() { State = WaitForSelectorState.Detached });
        }
        await onPage4.WaitForAsync(new() { State = WaitForSelectorState.Detached });
        // Deleting the one remaining row is refused with a message.
        await Row("تلاوة").Locator("button").Nth(1).ClickAsync();
        await WaitTextAsync(page, "لا يمكن حذف كل العلامات.");
        Assert.Equal(new[] { "تلاوة" }, await titles.AllInnerTextsAsync());
        Assert.Equal(0, await page.Locator(".quranMark").CountAsync());
        await page.Context.CloseAsync();
    }

    /// <summary>
    /// Night mode, font size and the background colour (picker and swatch) change the page and are
    /// applied again at the next start.
    /// </summary>
    [Fact]
    public async Task DisplaySettings_ChangeThePage_AndAreAppliedAtTheNextStart()
    {
        var page = await app.OpenAsync();
        var word = page.Locator("#p_2 .wid_20");
        Task<string> FontSizeAsync() => word.EvaluateAsync<string>("e => getComputedStyle(e).fontSize");
        Task BodyColourAsync(string rgb) => page.WaitForFunctionAsync("c => getComputedStyle(document.body).backgroundColor == c", rgb, new() { Timeout = 60000 });
        // Checks the 32px start size; the later steps are expected to move in 1.6px steps, 32 to
        // 33.6 to 35.2 and back to 33.6.
        Assert.Equal("32px", await FontSizeAsync());
        await MenuAsync(page, "night_mode");
        // rgb(0, 2, 15) is the night background #00020f, which the picker step below must move
        // away from.
        await BodyColourAsync("rgb(0, 2, 15)");
        Assert.Equal("rgb(255, 255, 255)", await word.EvaluateAsync<string>("e => getComputedStyle(e).color"));
        await MenuAsync(page, "font_increase");
        await MenuAsync(page, "font_increase");
        await page.WaitForFunctionAsync("() => getComputedStyle(document.querySelector('#p_2 .wid_20')).fontSize == '35.2px'");
        await MenuAsync(page, "font_decrease");
        await page.WaitForFunctionAsync("() => getComputedStyle(document.querySelector('#p_2 .wid_20')).fontSize == '33.6px'");

        await MenuAsync(page, "bg_settings");
        var picker = await page.Locator(".colorPickerDialog .mud-picker-color-overlay-black").BoundingBoxAsync();
        // Clicks at 80% of the picker's width and 30% of its height. The wait that follows accepts
        // any result other than the night colour or an empty value.
        await page.Mouse.ClickAsync(picker.X + picker.Width * 0.8f, picker.Y + picker.Height * 0.3f);
        await page.WaitForFunctionAsync("() => !['#00020f', ''].includes(getComputedStyle(document.documentElement).getPropertyValue('--quran-bg-color').trim())");
        // The seventh swatch sets rgb(16, 3, 0), which is saved in the settings as #100300.
        await page.Locator(".colorPickerMenu").Nth(6).ClickAsync();
        await BodyColourAsync("rgb(16, 3, 0)");
        await page.Locator(".colorPickerDialog button").First.ClickAsync();
        await page.Locator(".colorPickerDialog").WaitForAsync(new() { State = WaitForSelectorState.Detached });
        await page.WaitForFunctionAsync("() => localStorage.getItem('UsersSettings').includes('#100300')");

        // After the reload, the custom background, the 33.6px font size and night mode's white
        // font colour are all applied again.
        await page.ReloadAsync();
        await BodyColourAsync("rgb(16, 3, 0)");
        await word.WaitForAsync(new() { State = WaitForSelectorState.Attached });
        Assert.Equal("33.6px", await FontSizeAsync());
        Assert.Equal("#ffffff", await CssAsync(page, "--quran-font-color"));
        await MenuAsync(page, "day_mode");
        // Switching to day mode replaces the custom background with its own colour and sets the
        // font colour to black.
        await BodyColourAsync("rgb(246, 199, 175)");
        Assert.Equal("#000000", await CssAsync(page, "--quran-font-color"));
        await page.Context.CloseAsync();
    }

    /// <summary>
    /// Compares the trimmed text of the speed chip. When the menu is gone, the optional chaining
    /// gives undefined, so the check is false.
    /// </summary>
    private const string SpeedIs = "s => document.querySelector('.reading-autoscroll-menu .mud-chip')?.innerText.trim() == s";

    /// <summary>
    /// Auto-scroll moves the page at the shown speed, stays still while paused, also when the speed
    /// changes, goes on at the new speed when resumed and while its menu is hidden, and stops with
    /// the stop button.
    /// </summary>
    [Fact]
    public async Task AutoScroll_MovesThePageAtItsSpeed_PausesChangesSpeedResumesHidesAndStops()
    {
        var page = await app.OpenAsync();
        await MenuAsync(page, "reading_speed");
        var menu = page.Locator(".reading-autoscroll-menu");
        var speed = menu.Locator(".mud-chip");
        var buttons = menu.Locator("button");
        await menu.WaitForAsync();
        Assert.Equal("10", (await speed.InnerTextAsync()).Trim());
        // The page must move between one and three times the speed in one second, here 10 to 30
        // pixels.
        Assert.InRange(await MovedAsync(page, 1000), 10, 30);

        // Button 1 pauses the scroll. Button 0 raises the speed and button 2 lowers it, so 10 + 1
        // + 1 - 1 gives 11.
        await buttons.Nth(1).ClickAsync();
        await buttons.Nth(0).ClickAsync();
        await buttons.Nth(0).ClickAsync();
        await buttons.Nth(2).ClickAsync();
        await page.WaitForFunctionAsync(SpeedIs, "11");
        // The 200 ms wait lets any movement already under way end before checking that the page
        // stays still for 800 ms.
        await page.WaitForTimeoutAsync(200);
        Assert.Equal(0, await MovedAsync(page, 800));
        await buttons.Nth(1).ClickAsync();
        // Resuming scrolls at the new speed, 11 to 33 pixels in one second.
        Assert.InRange(await MovedAsync(page, 1000), 11, 33);

        // Button 4 hides the menu, and the page must keep scrolling while it is hidden.
        await buttons.Nth(4).ClickAsync();
        await menu.WaitForAsync(new() { State = WaitForSelectorState.Hidden });
        Assert.True(await MovedAsync(page, 500) > 0);
        // A click on the page shows the menu again.
        await page.Mouse.ClickAsync(300, 400);
        await menu.WaitForAsync();
        // Button 3 stops the scroll and brings back the bottom menu, after which the page must not
        // move.
        await buttons.Nth(3).ClickAsync();
        await page.Locator(".bottomMenu").WaitForAsync();
        Assert.Equal(0, await MovedAsync(page, 800));
        await page.Context.CloseAsync();
    }
}
