/*
 * Renders a Quran search panel: a text box, two switches (script font and exact words), a result
 * count message and a list of matching ayas with their matched words highlighted. Keystrokes
 * restart a two-second one-shot timer, and the search starts only when that timer fires. The
 * adornment icon and the switches start a search at once. getSearchResult asks the data service
 * for ayas through GetIAyaDTOs, ranks them with orderByKeyWords, keeps the first 100 for display
 * and re-renders. The fields searching, _lastSearchTerm and the two result lists are shared
 * between the render tree and the async search path, which runs on the renderer's dispatcher.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;
using Quran.Application.Shared.Common;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace quranRCL.Shared
{
    /// <summary>
    /// Builds its markup by hand in BuildRenderTree instead of a .razor template; the fixed integer
    /// sequence numbers passed to each builder call are what Blazor's diffing uses to match frames
    /// between renders.
    /// </summary>
    public class AyaSearchList : ComponentBase, IDisposable
    {
        /// <summary>
        /// Receives a GoToAya event with the clicked result row.
        /// </summary>
        [Inject]
        IUIEventsHandler UIEventsHandler { get; set; }
        /// <summary>
        /// Supplies the aya queries; the font mode and the text mode call different methods on it.
        /// </summary>
        [Inject]
        IQuranDALService QuranDALService { get; set; }
        [Inject]
        ILogger<QuranApp> Logger { get; set; }
        [Parameter]
        public List<IAyaSearchResultDTO> PartsItems { get; set; }
        /// <summary>
        /// Must carry a Mushaf before any search runs, since GetIAyaDTOs reads
        /// AppState.Mushaf.MushafId for both query kinds.
        /// </summary>
        [CascadingParameter]
        AppState AppState { get; set; }


        /// <summary>
        /// Kept current on every input through the text field's ValueChanged callback; highlighting
        /// also reads it, so it marks whatever the box holds at render time.
        /// </summary>
        private string _searchTerm = "";
        /// <summary>
        /// Dedupe key of the last search started: both switch states followed by the normalized
        /// term, e.g. "TrueFalseالله" for script font on, exact words off and term "الله".
        /// </summary>
        string _lastSearchTerm = "";
        /// <summary>
        /// One-shot debounce timer created in OnInitializedAsync and disposed in Dispose.
        /// </summary>
        private System.Timers.Timer timerObj;
        private bool mushafFont { get; set; }
        /// <summary>
        /// In text mode it is passed to the service; in font mode it filters results in
        /// orderByKeyWords and switches highlighting to whole-word matching.
        /// </summary>
        private bool exactWord { get; set; }
        /// <summary>
        /// CSS class for the search box, recomputed by getFontSearchClass at each search so the
        /// input uses the script font when mushafFont is on.
        /// </summary>
        string FontSearchClass = "";
        /// <summary>
        /// Running row counter for the "- n -" labels, reset to zero before the result rows are
        /// built.
        /// </summary>
        int itemIndex = 0;

        private const string SearchIconSvg = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

        #region : Render:
        /// <summary>
        /// Builds a sticky header (search box, switches, message) and then a result area that shows
        /// either a spinner while searching or one row per aya in IAyaDTOsSearch.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 25);
            builder.AddAttribute(2, "Class", "sticky txt-word-quran-list");
            builder.AddAttribute(3, "ChildContent", new RenderFragment(paper =>
            {
                paper.OpenComponent<MudGrid>(4);
                paper.AddAttribute(5, "Class", "mt-2");
                paper.AddAttribute(6, "ChildContent", new RenderFragment(grid =>
                {
                    grid.OpenComponent<MudItem>(7);
                    grid.AddAttribute(8, "Class", "mt-n5");
                    grid.AddAttribute(9, "xs", 12);
                    grid.AddAttribute(10, "sm", 6);
                    grid.AddAttribute(11, "ChildContent", new RenderFragment(searchItem =>
                    {
                        searchItem.OpenComponent<MudTextField<string>>(12);
                        searchItem.AddAttribute(13, "Placeholder", "بحث....");
                        searchItem.AddAttribute(14, "Adornment", Adornment.End);
                        searchItem.AddAttribute(15, "AdornmentIcon", SearchIconSvg);
                        searchItem.AddAttribute(16, "IconSize", Size.Medium);
                        // Each key release only restarts the debounce timer; the query waits until
                        // two seconds pass with no further key release.
                        searchItem.AddAttribute(17, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnValueChange));
                        searchItem.AddAttribute(18, "Class", FontSearchClass);
                        // Clicking the search icon calls getSearchResult directly, skipping the
                        // repeat check in ValueChanged, so the same term can be searched again on
                        // demand.
                        searchItem.AddAttribute(19, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => getSearchResult()));
                        // With Immediate set, ValueChanged fires on every input, so _searchTerm is
                        // up to date when the timer later fires.
                        searchItem.AddAttribute(20, "Immediate", true);
                        searchItem.AddAttribute(21, "Value", _searchTerm);
                        searchItem.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _searchTerm = value));
                        searchItem.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(24);
                    grid.AddAttribute(25, "Class", "mt-n5");
                    grid.AddAttribute(26, "xs", 12);
                    grid.AddAttribute(27, "sm", 6);
                    grid.AddAttribute(28, "ChildContent", new RenderFragment(optionsItem =>
                    {
                        optionsItem.OpenComponent<MudGrid>(29);
                        optionsItem.AddAttribute(30, "ChildContent", new RenderFragment(optionsGrid =>
                        {
                            optionsGrid.OpenComponent<MudItem>(31);
                            optionsGrid.AddAttribute(32, "xs", 6);
                            optionsGrid.AddAttribute(33, "ChildContent", new RenderFragment(fontItem =>
                            {
                                fontItem.OpenComponent<MudSwitch<bool>>(34);
                                fontItem.AddAttribute(35, "Class", "d-flex align-center justify-center mud-width-full py-8");
                                fontItem.AddAttribute(36, "Color", Color.Info);
                                // Toggling the switch both updates mushafFont through valueChanged
                                // and starts a new search; getSearchResult reads the flag only
                                // after its 200 ms pause.
                                fontItem.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => getSearchResult()));
                                fontItem.AddAttribute(38, "value", mushafFont);
                                fontItem.AddAttribute(39, "valueChanged", EventCallback.Factory.Create<bool>(this, value => mushafFont = value));
                                fontItem.AddAttribute(40, "ChildContent", new RenderFragment(fontSwitch =>
                                {
                                    fontSwitch.OpenComponent<MudText>(41);
                                    fontSwitch.AddAttribute(42, "ChildContent", new RenderFragment(text => text.AddMarkupContent(43, "خط المصحف ")));
                                    fontSwitch.CloseComponent();
                                }));
                                fontItem.CloseComponent();
                            }));
                            optionsGrid.CloseComponent();

                            optionsGrid.OpenComponent<MudItem>(45);
                            optionsGrid.AddAttribute(46, "xs", 6);
                            optionsGrid.AddAttribute(47, "ChildContent", new RenderFragment(exactItem =>
                            {
                                exactItem.OpenComponent<MudSwitch<bool>>(48);
                                exactItem.AddAttribute(49, "Class", "d-flex align-center justify-center mud-width-full py-8");
                                exactItem.AddAttribute(50, "Color", Color.Info);
                                // Same pattern as the font switch: exactWord is set through
                                // valueChanged and a search is started on click.
                                exactItem.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => getSearchResult()));
                                exactItem.AddAttribute(52, "value", exactWord);
                                exactItem.AddAttribute(53, "valueChanged", EventCallback.Factory.Create<bool>(this, value => exactWord = value));
                                exactItem.AddAttribute(54, "ChildContent", new RenderFragment(exactSwitch =>
                                {
                                    exactSwitch.OpenComponent<MudText>(55);
                                    exactSwitch.AddAttribute(56, "ChildContent", new RenderFragment(text => text.AddMarkupContent(57, "كلمات مطابقة")));
                                    exactSwitch.CloseComponent();
                                }));
                                exactItem.CloseComponent();
                            }));
                            optionsGrid.CloseComponent();
                        }));
                        optionsItem.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(59);
                    grid.AddAttribute(60, "Class", "mt-n15");
                    grid.AddAttribute(61, "xs", 12);
                    grid.AddAttribute(62, "ChildContent", new RenderFragment(messageItem =>
                    {
                        // The count message and the show-all button are hidden while a search is
                        // in flight.
                        if (!searching)
                        {
                            messageItem.OpenComponent<MudText>(63);
                            messageItem.AddAttribute(64, "ChildContent", new RenderFragment(text => text.AddContent(65, getSearchResultMsg())));
                            messageItem.CloseComponent();
                            // The button appears only while the list is cut to 100 of more than
                            // 100 results; e.g. 250 results show 100 and the button, and after
                            // showAllResults the shown count is 250, so the button goes away.
                            if (IAyaDTOsSearchAllResult != null && IAyaDTOsSearchAllResult.Count() > 100 && IAyaDTOsSearch.Count() <= 100)
                            {
                                messageItem.OpenComponent<MudButton>(66);
                                messageItem.AddAttribute(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, showAllResults));
                                messageItem.AddAttribute(68, "Variant", Variant.Text);
                                messageItem.AddAttribute(69, "Color", Color.Secondary);
                                messageItem.AddAttribute(70, "ChildContent", new RenderFragment(text => text.AddMarkupContent(71, "إظهار الكل")));
                                messageItem.CloseComponent();
                            }
                        }
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "tab-list search-result-list");
            // The spinner replaces the whole result list until getSearchResult clears searching.
            if (searching)
            {
                builder.OpenComponent<MudGrid>(75);
                builder.AddAttribute(76, "Class", "d-flex align-end");
                builder.AddAttribute(77, "ChildContent", new RenderFragment(grid =>
                {
                    grid.OpenComponent<MudItem>(78);
                    grid.AddAttribute(79, "xs", 3);
                    grid.AddAttribute(80, "ChildContent", new RenderFragment(progressItem =>
                    {
                        progressItem.OpenComponent<MudProgressCircular>(81);
                        progressItem.AddAttribute(82, "Color", Color.Info);
                        progressItem.AddAttribute(83, "Indeterminate", true);
                        progressItem.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(85);
                    grid.AddAttribute(86, "xs", 9);
                    grid.AddAttribute(87, "ChildContent", new RenderFragment(textItem =>
                    {
                        textItem.OpenComponent<MudText>(88);
                        textItem.AddAttribute(89, "Align", Align.Right);
                        textItem.AddAttribute(90, "ChildContent", new RenderFragment(text => text.AddMarkupContent(91, "جارٍ البحث..... ")));
                        textItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else if (IAyaDTOsSearch.Count() != 0)
            {
                itemIndex = 0;
                foreach (var item in IAyaDTOsSearch)
                {
                    builder.OpenElement(92, "div");
                    builder.AddAttribute(93, "style", "border-bottom: 1px solid var(--mud-palette-table-lines);padding: 5px; margin-bottom: 10px;");
                    // The whole row is clickable and passes this item to UIEventsHandler so
                    // another part of the app can navigate to the aya.
                    builder.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => UIEventsHandler.OnEventRaised(UIEventsSenderType.GoToAya, item, UIEventType.Click, null)));

                    builder.OpenComponent<MudGrid>(95);
                    builder.AddAttribute(96, "ChildContent", new RenderFragment(grid =>
                    {
                        grid.OpenComponent<MudItem>(97);
                        grid.AddAttribute(98, "xs", 12);
                        grid.AddAttribute(99, "md", 3);
                        grid.AddAttribute(100, "ChildContent", new RenderFragment(indexItem =>
                        {
                            indexItem.OpenComponent<MudText>(101);
                            indexItem.AddAttribute(102, "Typo", Typo.body1);
                            indexItem.AddAttribute(103, "Color", Color.Primary);
                            indexItem.AddAttribute(104, "Align", Align.Right);
                            indexItem.AddAttribute(105, "ChildContent", new RenderFragment(text =>
                            {
                                text.AddContent(106, "- ");
                                text.AddContent(107, ++itemIndex);
                                text.AddContent(108, " -");
                            }));
                            indexItem.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(110);
                        grid.AddAttribute(111, "xs", 6);
                        grid.AddAttribute(112, "md", 4);
                        grid.AddAttribute(113, "ChildContent", new RenderFragment(suraItem =>
                        {
                            suraItem.OpenComponent<MudText>(114);
                            suraItem.AddAttribute(115, "Typo", Typo.body1);
                            suraItem.AddAttribute(116, "Color", Color.Tertiary);
                            suraItem.AddAttribute(117, "Align", Align.Right);
                            suraItem.AddAttribute(118, "ChildContent", new RenderFragment(text =>
                            {
                                text.AddMarkupContent(119, "سورة ");
                                text.AddContent(120, item.SuraTitle);
                            }));
                            suraItem.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(122);
                        grid.AddAttribute(123, "xs", 6);
                        grid.AddAttribute(124, "md", 5);
                        grid.AddAttribute(125, "ChildContent", new RenderFragment(pageItem =>
                        {
                            pageItem.OpenComponent<MudText>(126);
                            pageItem.AddAttribute(127, "Typo", Typo.body1);
                            pageItem.AddAttribute(128, "Color", Color.Secondary);
                            pageItem.AddAttribute(129, "Align", Align.Left);
                            pageItem.AddAttribute(130, "ChildContent", new RenderFragment(text =>
                            {
                                text.AddMarkupContent(131, "الصفحة ");
                                text.AddContent(132, item.PageNum);
                            }));
                            pageItem.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }));
                    builder.CloseComponent();

                    // The plain-text line appears only in text mode; in font mode AyaTxt is set to
                    // an empty string by GetIAyaDTOs anyway.
                    if (!mushafFont)
                    {
                        builder.OpenElement(133, "div");
                        builder.AddAttribute(134, "class", "txt-word-quran-list");
                        builder.AddContent(135, new MarkupString(highLightResults(item.AyaTxt, _searchTerm, "search-words-highlight", false)));
                        builder.CloseElement();
                    }
                    builder.OpenElement(136, "div");
                    builder.AddAttribute(137, "class", "flexcontainer-quran-list");
                    // The script-font line is always drawn, split into per-word divs by
                    // highLightResults.
                    builder.AddContent(138, new MarkupString(highLightResults(item.AyaContent, _searchTerm, "search-words-highlight", true)));
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
        }
        #endregion

        /// <summary>
        /// Picks the search box class from mushafFont and asks for a re-render so the new class
        /// reaches the text field.
        /// </summary>
        private void getFontSearchClass()
        {
            FontSearchClass = mushafFont ? "d-inline mt-0 input-quranfont" : "d-inline mt-0";
            StateHasChanged();
            Logger.LogInformation("getFontSearchClass FontSearchClass=" + FontSearchClass);
        }

        #region : Search (async tasks):

        /// <summary>
        /// Runs one of two service queries chosen by mushafFont and returns the matches as
        /// IAyaSearchResultDTO; the exact-word flag is passed to the service only in text mode.
        /// </summary>
        async Task<List<IAyaSearchResultDTO>> GetIAyaDTOs(string txt)
        {
            Logger.LogInformation($"GetIAyaDTOs for search. params mushafFont:{mushafFont}  exactWord:{exactWord} searchTxt:{txt}");
            if (mushafFont)
            {
                var ayat = await this.QuranDALService.GetAyatsByWordsContent(AppState.Mushaf.MushafId, txt);
                Logger.LogInformation("GetIAyaDTOs with quran font finished." + ayat.Count().ToString());
                // Font-mode results come back as IAyaDTO and are copied into new
                // AyaSearchResultDTO objects with AyaTxt left empty, since only AyaContent is
                // shown and highlighted in that mode.
                return ayat.Select<IAyaDTO, IAyaSearchResultDTO>(z => new AyaSearchResultDTO()
                {
                    AyaId = z.AyaId,
                    AyaNum = z.AyaNum,
                    PageNum = z.PageNum,
                    AyaContent = z.AyaContent,
                    AyaTxt = "",
                    SuraTitle = z.SuraTitle,
                    WordId = z.WordId
                })?.ToList();
            }
            // Text-mode results already carry AyaTxt and are passed through as a list.
            var results = await this.QuranDALService.GetAyatsByWordsText(AppState.Mushaf.MushafId, txt, exactWord);
            Logger.LogInformation("GetIAyaDTOs normal text finished." + results.Count().ToString());
            return results.ToList();
        }
        /// <summary>
        /// Called from the debounce timer; it skips the query when the normalized key matches the
        /// last search.
        /// </summary>
        async void ValueChanged(string searchTermTxt)
        {
            Logger.LogInformation("Call valueChanged with searchTerm:" + searchTermTxt);
            // For example, adding a trailing space or a doubled space to "قال الله" yields the
            // same key, so no new query is made.
            if (_lastSearchTerm == mushafFont.ToString() + exactWord.ToString() + searchTermTxt.Replace("  ", " ").Trim())
                return;
            getSearchResult();
        }
        /// <summary>
        /// Sets searching, waits briefly, records the new key, then either clears the results for a
        /// term of one character or less, or queries, ranks and stores them before clearing
        /// searching.
        /// </summary>
        async void getSearchResult()
        {
            searching = true;
            StateHasChanged();
            // The term and switch flags are read only after this pause, so changes that land
            // during it are part of the key and the query.
            await Task.Delay(200);
            var searchTermTxt = _searchTerm;
            // Recording the key before the query lets ValueChanged skip a repeat of an in-flight
            // search and lets the stale check below detect a newer one.
            _lastSearchTerm = mushafFont.ToString() + exactWord.ToString() + searchTermTxt.Replace("  ", " ").Trim();
            var searchKey = _lastSearchTerm;
            Logger.LogInformation($"getSearchResult>> params mushafFont:{mushafFont}  exactWord:{exactWord} searchTxt:{searchTermTxt} _lastSearchTerm:{_lastSearchTerm}");
            getFontSearchClass();
            // A blank or single-character term clears both lists without querying; e.g. "ق" or "
            // " shows a count of zero.
            if (searchTermTxt.Trim().Length <= 1)
            {
                IAyaDTOsSearch = new List<IAyaSearchResultDTO>();
                IAyaDTOsSearchAllResult = new List<IAyaSearchResultDTO>();
            }
            else
            {
                Logger.LogInformation("IAyaDTOsSearch start.");
                StateHasChanged();
                var results = await GetIAyaDTOs(searchTermTxt);
                var sorted = await orderByKeyWords(results, searchTermTxt);
                // A newer search started meanwhile; its results and flag are the ones shown.
                if (searchKey != _lastSearchTerm)
                    return;
                IAyaDTOsSearchAllResult = sorted;
                // Only the first 100 ranked results are shown; the full list is kept for the
                // message and for showAllResults.
                IAyaDTOsSearch = IAyaDTOsSearchAllResult.Take(100).ToList();
            }
            searching = false;
            StateHasChanged();
        }
        /// <summary>
        /// Shows the full ranked list; as an EventCallback target, the component re-renders after
        /// it returns.
        /// </summary>
        async void showAllResults()
        {
            IAyaDTOsSearch = IAyaDTOsSearchAllResult;
        }
        #endregion
        #region " Start And Delay rendering on key press :"
        /// <summary>
        /// Rows currently displayed: either the first 100 ranked results or the full list after
        /// showAllResults.
        /// </summary>
        private List<IAyaSearchResultDTO> IAyaDTOsSearch;
        /// <summary>
        /// Full ranked result of the last completed search; null until the first search finishes,
        /// which the button check and the message's first condition both tolerate.
        /// </summary>
        private List<IAyaSearchResultDTO> IAyaDTOsSearchAllResult;
        private List<IAyaSearchResultDTO> _IAyaDTOs;

        /// <summary>
        /// Sets the displayed list to an empty list so the first render can count it, and creates
        /// the debounce timer.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            _IAyaDTOs = new List<IAyaSearchResultDTO>();
            IAyaDTOsSearch = _IAyaDTOs;
            // A 2000 ms interval with AutoReset off fires OnUserFinish once per restart, not
            // repeatedly.
            timerObj = new System.Timers.Timer(2000);
            timerObj.Elapsed += new ElapsedEventHandler(OnUserFinish);
            timerObj.AutoReset = false;

        }

        /// <summary>
        /// Stop followed by Start resets the countdown, so a search fires two seconds after the
        /// last key release.
        /// </summary>
        private void OnValueChange(KeyboardEventArgs e)
        {

            timerObj.Stop();
            timerObj.Start();
        }

        /// <summary>
        /// Disposing the timer stops any pending OnUserFinish call after the component is removed.
        /// </summary>
        public void Dispose() => timerObj?.Dispose();

        /// <summary>
        /// Hands the current text-field value to ValueChanged, whose key check decides whether a
        /// query is needed.
        /// </summary>
        private void OnUserFinish(object source, ElapsedEventArgs e)
        {
            // Timer not running on GUI thread so must invoke
            InvokeAsync(() => { ValueChanged(_searchTerm); });
        }
        #endregion

        #region : Show result message "عدد نتائج البحث  x " with fast render:
        /// <summary>
        /// True from the start of getSearchResult until results are stored; it switches the list
        /// area to the spinner and hides the message.
        /// </summary>
        bool searching = false;
        /// <summary>
        /// Builds the Arabic count message; when the list is cut it reports the full total and the
        /// shown count, otherwise just the shown count.
        /// </summary>
        private string getSearchResultMsg()
        {
            // For example, 250 results with 100 shown takes this branch; exactly 100 results give
            // equal counts and fall through to the plain message, and the initial empty list fails
            // the first test before the null full list is touched.
            if (IAyaDTOsSearch.Count() >= 100 && IAyaDTOsSearchAllResult.Count() != IAyaDTOsSearch.Count())
            {
                return " عدد نتائج البحث كبير جدا " + IAyaDTOsSearchAllResult.Count().ToString() + " تم إظهار  " + IAyaDTOsSearch.Count().ToString() + " وإغفال باقي نتائج البحث.";
            }
            return " عدد نتائج البحث " + IAyaDTOsSearch.Count().ToString();
        }
        #endregion

        #region : highLightResults:
        /// <summary>
        /// Returns HTML for a MarkupString: matched keys are wrapped in a span with classToApply,
        /// and script-font text is also split into one div per word.
        /// </summary>
        private string highLightResults(string text, string keyWords, string classToApply, bool quranFontText)
        {
            if (quranFontText)
            {
                // Collapses one double space, then turns each space into a div boundary; e.g. "a
                // b" becomes two wordsearch divs followed by an empty lastWordInPage div.
                text = "<div class=\"wordsearch\">" + text.Replace("  ", " ").Replace(" ", "</div><div class=\"wordsearch\">") + "</div><div class=\"lastWordInPage\"></div>";
            }

            // Each distinct space-separated key is applied once; empty keys from extra spaces are
            // skipped by the length check.
            foreach (var key in keyWords.Replace("  ", " ").Trim().Split(' ').Distinct().ToList())
            {
                if (key.Length > 0)
                {
                    if (!quranFontText)
                    {

                        if (exactWord)
                        {
                            // Padding the text with spaces lets the first and last words match "
                            // key " as whole words; the span keeps spaces around the key, and they
                            // are trimmed or collapsed after.
                            text = (" " + text.Trim() + " ").Replace(" " + key + " ", $" <span class=\"{classToApply}\"> {key} </span> ").Trim();
                        }
                        else
                        {
                            // Without exact words, every substring occurrence is wrapped,
                            // including inside longer words.
                            text = text.Trim().Replace(key, $"<span class=\"{classToApply}\">{key}</span>").Trim();
                        }
                        text = text.Replace("  ", " ");

                    }
                    else if (key.Length > 1)
                    {
                        // In script-font text, only keys of two or more characters are wrapped,
                        // each substring occurrence separately.
                        text = text.Trim().Replace(key, $"<span class=\"{classToApply}\">{key}</span>").Trim();
                    }
                }
            }
            return text;
        }
        #endregion

        #region " OrderByKeyWords "
        /// <summary>
        /// Scores each aya against the search words, stores the score in its Order property, and
        /// returns the ayas sorted by score descending, then AyaId ascending; it awaits nothing, so
        /// it finishes synchronously.
        /// </summary>
        private async Task<List<IAyaSearchResultDTO>> orderByKeyWords(List<IAyaSearchResultDTO> list, string keyWords)
        {
            // Split the same way as in highLightResults, so ranking and highlighting use the same
            // key set.
            var listKeyWords = keyWords.Replace("  ", " ").Trim().Split(' ').Distinct().ToList();
            var listRes = new List<IAyaSearchResultDTO>();
            foreach (var aya in list)
            {
                int elMatch = 0;
                bool exactMatch = true;
                foreach (var key in listKeyWords)
                {
                    if (this.exactWord && this.mushafFont)
                    {
                        // The script-font service call takes no exact-word flag, so whole-word
                        // filtering for that mode happens here: an aya is kept only when every key
                        // appears as a space-delimited word in AyaContent, as in the ranking below.
                        if (!(" " + aya.AyaContent + " ").Contains(" " + key + " "))
                        {
                            exactMatch = false;
                        }

                    }
                    // Each key scores one point for a whole-word match and one more for a
                    // substring match, so 0 to 2 per key; e.g. keys "قل هو" with "قل" as a word
                    // and "هو" only inside a longer word give 2 + 1 = 3.
                    if ((" " + (this.mushafFont ? aya.AyaContent : aya.AyaTxt) + " ").Contains(" " + key + " ")) { elMatch++; }
                    if ((this.mushafFont ? aya.AyaContent : aya.AyaTxt).Contains(key)) { elMatch++; }
                }
                // The score is written onto the result objects themselves, so the stored lists
                // keep it after sorting.
                aya.Order = elMatch;
                // Only in exact-words font mode is the list filtered; an aya missing any key as a
                // whole word is dropped.
                if (this.exactWord && this.mushafFont && exactMatch) { listRes.Add(aya); }
            }

            // Ties on the score keep AyaId order, so ayas with equal matches appear in ascending
            // AyaId order.
            if (this.exactWord && this.mushafFont)
            {
                return listRes.OrderByDescending(z => z.Order).ThenBy(z => z.AyaId).ToList();
            }
            else
            {
                return list.OrderByDescending(z => z.Order).ThenBy(z => z.AyaId).ToList();
            }

        }


        #endregion
    }
}
