/*
 * Runs the Blazor Quran reader page. It keeps a window of page numbers (pagesList) for the
 * QuranPageList child to render, and moves that window when the user goes to a sura, part, page,
 * word, aya or mark, when JavaScript reports scrolling, or when the audio player starts an aya.
 * Every jump goes through GotoElementAtPageNum, which rebuilds the window around a target page and
 * hands the scroll target and highlight class to script. Script calls back through the
 * [JSInvokable] methods using the object reference registered in OnInitializedAsync. The first
 * render loads settings, marks, parts and suras, then picks the start position from parameters or
 * local storage, and the shared AppState holds the first visible and the selected word.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using Blazored.LocalStorage;
using Quran.Application.Shared.Common.Interfaces;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;
using quranRCL.Shared.Managers;
using quranRCL.Shared.Models;
using quranRCL.Shared.AudioPlayer;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Utilities;
using quranRCL.Shared.DownloadManager;
using Quran.Domain.Commun.Extensions;
using MudBlazor.Utilities;

namespace quranRCL.Shared
{
    public partial class QuranApp : ComponentBase, IDisposable
    {
        [Inject] private IVersionCheckService VersionCheckService { get; set; }
        [Inject] private IUIEventsHandler UIEventsHandler { get; set; }
        [Inject] private ILogger<QuranApp> Logger { get; set; }
        [Inject] private IUsersSettingsManager UsersSettingsManager { get; set; }
        [Inject] private IMarkManager MarksManager { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }

        [Inject] private ILocalStorageService localStorage { get; set; }

        [Inject] IQuranDALService QuranDALService { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }
        /// <summary>
        /// Page to open at start. OnInitializedAsync turns a value of zero or less into page 1 and
        /// lowers a value above pagesCount to the last page.
        /// </summary>
        [Parameter] public int PageNumInput { get; set; }
        /// <summary>
        /// Word to focus at start. It is ignored when zero or less, or when PageNumInput had to be
        /// replaced or lowered.
        /// </summary>
        [Parameter] public int WordIdInput { get; set; }
        /// <summary>
        /// Set in OnInitializedAsync when the matching parameter was missing or invalid.
        /// OnAfterRenderAsync reads both flags to decide whether the parameters or the stored
        /// position win.
        /// </summary>
        private bool EmptyPageNumInput = false;
        private bool EmptyWordIdInput = false;
        /// <summary>
        /// Extra pages loadPagesAround adds beyond half the window on each scroll-triggered load.
        /// </summary>
        private int loadCount = 5;
        private bool readingAutoScroll = false;
        /// <summary>
        /// Holds "stop", "play" or "pause", mirroring the mode last sent to BL_updateReadingSpeed.
        /// </summary>
        private string readingAutoScrollState = "stop";
        private int readingSpeed = 1;
        private int mushafId = 1;
        /// <summary>
        /// Page numbers QuranPageList renders. After GotoElementAtPageNum the target page comes
        /// first and the rest follow in ascending order. Only loadPagesAround with before=true
        /// sorts the list again.
        /// </summary>
        List<int> pagesList = new List<int>();
        /// <summary>
        /// True until the first render has chosen a start position, which guards the one-time
        /// navigation and UIEventsHandler setup.
        /// </summary>
        private bool isFirstGoToPage = true;
        /// <summary>
        /// Page total of the current mushaf, copied from AppState in OnInitializedAsync. It stays 0
        /// before that, so the window bounds are meaningless until initialization has run.
        /// </summary>
        private int pagesCount = 0;
        /// <summary>
        /// Window size, refreshed from user settings on every GotoElementAtPageNum call. Half of it
        /// is the number of pages kept on each side of the target.
        /// </summary>
        private int itemsCount = 10;
        /// <summary>
        /// Stays null until loadPartsSurats finishes. setFirstVisibleWord checks for this because
        /// that load is started without being awaited.
        /// </summary>
        public List<IPartDTO> partsList { get; set; }
        public List<ISuraDTO> suratList { get; set; }
        /// <summary>
        /// Only the entries whose PartShortNum is 0, filtered out of partsList.
        /// </summary>
        private List<IPartDTO> ahzabList;
        [CascadingParameter]
        AppState AppState { get;  set; }


        #region QuranViewComponents
        private QuranPageList quranPageList;
        /// <summary>
        /// Local copy of the first visible word and its page. Filled from local storage by
        /// loadStoredValues and from script by setFirstVisibleWord, and used to restore the reading
        /// position on first render.
        /// </summary>
        private int FirstVisibleWord = 0;
        private IAdditionnalWordDataDTO SelectedWordAdditionalData;
        private int FirstVisibleWordPage = 0;
        private int SelectedWord = 0;
        private string _colorValue = "#ec2930ff";
        #endregion

        #region checkVersion
        private IVersionInfo? latestversion;
        private bool _isDisposed = false;
        #endregion

        #region UIComponents
        private const string CopyIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 1H4c-1.1 0-2 .9-2 2v14h2V3h12V1zm3 4H8c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h11c1.1 0 2-.9 2-2V7c0-1.1-.9-2-2-2zm0 16H8V7h11v14z\"/>";
        private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";
        private UIListTabTitles QuranDataModalUIActiveTab;
        /// <summary>
        /// startVal and endVal bound the page window as a half-open range: startVal is the first
        /// page and endVal is one past the last. loadNextPage and loadPreviousPage slide both ends
        /// by one.
        /// </summary>
        private int startVal;
        private int endVal;
        private QuranDataModalUI _QuranDataModalUI;
        private AudioMenu _AudioMenu;
        private HelpMenu _HelpMenu;
        private bool _OpenAudioMenuDrawer;
        private QuranAudioPlayer _QuranAudioPlayer;
        private DownloadsManager _DownloadsManager;
        private QuranHomeUI _QuranHomeUI;
        private MainMenuUI _MainMenuUI;
        private TopViewAdditionnalData _TopViewAdditionnalData;
        private UserSettingsComp usersSettingComp;
        private quranRCL.Shared.Models.UserSettings currentUserSettings;
        /// <summary>
        /// Handle passed to script so it can call the [JSInvokable] methods. It is created in
        /// OnInitializedAsync and released in Dispose.
        /// </summary>
        private DotNetObjectReference<QuranApp> dotNetListPageHelper;
        #endregion

       

        public void GotoSura (ISuraDTO sura)
        {
            try
            {
                // The sura number element is both the scroll target and the element that gets
                // "toHighlight". FirstVisibleWord is reset to 0 because a sura jump targets no
                // single word.
                GotoElementAtPageNum(sura.PageNum, ".snum_" + sura.SuraNum.ToString(), elementToGetNewClass: "snum_" + sura.SuraNum.ToString(), classToApply: "toHighlight");
                AppState.FirstVisibleWord = 0;
                AppState.FirstVisibleWordPage = sura.PageNum;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "GotoSura");
            }
        }

        public void GotoPart(IPartDTO part)
        {
            // Parts are located by their starting word, so that word is scrolled to and gets the
            // background highlight.
            GotoElementAtPageNum(part.PageNum, ".wid_" + part.WordId.ToString(), elementToGetNewClass: "wid_" + part.WordId.ToString(), classToApply: "toHighlightBG");
            AppState.FirstVisibleWord = part.WordId;
            AppState.FirstVisibleWordPage = part.PageNum;
        }

        public void GotoPage (int pageNum)
        {
            // Page jumps use the page container id, not a word class, and apply no highlight
            // class.
            GotoElementAtPageNum(pageNum, "#p_" + pageNum.ToString());
            AppState.FirstVisibleWord = 0;
            AppState.FirstVisibleWordPage = pageNum;
        }

        public void GotoWord(int pageNum,int wordID)
        {
            GotoElementAtPageNum(pageNum, ".wid_" + wordID.ToString());
            AppState.FirstVisibleWord = wordID;
            AppState.FirstVisibleWordPage = pageNum;
        }


        #region AudioPlayer

        public async Task GoToAya(IAyaDTO ayaDTO)
        {
            try
            {
                IAyaDTO ayaDTOWithfieldsFilled;
                // An AyaId of 0 marks a DTO that has not been filled in yet, so the full aya, with
                // its page and word, is fetched for the current mushaf before navigating. Failures
                // from the lookup or the jump are logged and the view is left unchanged.
                if (ayaDTO.AyaId != 0) ayaDTOWithfieldsFilled = ayaDTO;
                else ayaDTOWithfieldsFilled = await QuranDALService.GetAyaDTOAsync(AppState.Mushaf.MushafId, ayaDTO);
                GotoElementAtPageNum(ayaDTOWithfieldsFilled.PageNum, ".aid_" + ayaDTOWithfieldsFilled.AyaId.ToString(), elementToGetNewClass: "aid_" + ayaDTOWithfieldsFilled.AyaId.ToString(), classToApply: "toHighlight");
                AppState.FirstVisibleWord = ayaDTOWithfieldsFilled.WordId;
                AppState.FirstVisibleWordPage = ayaDTOWithfieldsFilled.PageNum;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "GoToAya");
            }
        }


        #endregion

        #region mark


        /// <summary>
        /// aller a la page 
        /// </summary>
        /// <param name="markDTO"></param>
        public void GotoMark(IMarkDTO markDTO)
        {
            // A mark without a word (WordID 0 or less) cannot be located, so the user gets an info
            // snackbar instead of a jump.
            if (markDTO.WordID > 0)
            {
                GotoElementAtPageNum(markDTO.PageNum, ".wid_" + markDTO.WordID.ToString(), elementToGetNewClass: "wid_" + markDTO.WordID.ToString(), classToApply: "toHighlightBG");
                AppState.FirstVisibleWord = markDTO.WordID;
                AppState.FirstVisibleWordPage = markDTO.PageNum;
            }
            else
            {
                // This sets the position on the snackbar service's shared configuration, so later
                // snackbars appear bottom-centre too.
                Snackbar.Configuration.PositionClass = Defaults.Classes.Position.BottomCenter;
                Snackbar.Add("العلامة فارغة.", Severity.Info, config => { config.HideIcon = true; });
            }
        }

        #endregion



        #region components

        public void ToggleLeftSideCanvas()
        {
            _QuranDataModalUI.OffCanvas();

        }

        /// <summary>
        /// Cette fonction a pour taches de :
        /// mettre a jour la liste des pages qu'on vas afficher.
        /// après la mise a jour de la liste elle appelle le javascript pour qu'il aller a la page visé(c_page) et attends que les pages aux alentour soit chargés afin d'applique le style CSS(class css toHighlight).
        /// </summary>
        /// <param name="pageNum"></param>
        public void GotoElementAtPageNum(int pageNum, string elementToGetPositionFocus, string elementToGetNewClass = "", string classToApply = "")
        {
            // Worked example with itemsCount 10 (half 5) and pagesCount 20. pageNum 3 gives
            // startVal 1 and endVal 10, so pages 1–9. pageNum 10 gives startVal 6 and endVal 15,
            // so pages 6–14. pageNum 18 exceeds the end (23 > 20), so startVal is 11 and endVal
            // 21, giving pages 11–20.
            itemsCount = UsersSettingsManager.GetQuranPagesCountToDisplay();
            int HalfpagesToAddBeforAndAfterPageNum = itemsCount / 2;
            pagesList.Clear();

            if (pageNum - HalfpagesToAddBeforAndAfterPageNum <= 0)
            {
                startVal = 1;
                endVal = HalfpagesToAddBeforAndAfterPageNum * 2;
            }
            else  if (pageNum + HalfpagesToAddBeforAndAfterPageNum > pagesCount)
            {
                startVal = (pagesCount + 1) - (HalfpagesToAddBeforAndAfterPageNum * 2);
                endVal = pagesCount + 1;
            }
            else
            {
                startVal = pageNum - HalfpagesToAddBeforAndAfterPageNum + 1;
                endVal = pageNum + HalfpagesToAddBeforAndAfterPageNum;
            }

            pagesList.Add(pageNum); // prendre en charge la class CSS
            // endVal is exclusive, and the target page is skipped here because it was already
            // added first. The list therefore holds each page once.
            for (int i = startVal; i < endVal; i++)
            {
                if(i != pageNum)
                {
                    pagesList.Add(i);
                }
            }
            // Script receives the inclusive last page (endVal - 1) along with the selectors. These
            // calls are not awaited, so the method returns before the script has run.
            JS.InvokeVoidAsync("BL_setGotoParam", pageNum, startVal, (endVal - 1), pagesCount, elementToGetPositionFocus, elementToGetNewClass, classToApply);
            JS.InvokeVoidAsync("BL_HideTopViewAdditionnalData");
            // Rendering and the child refresh are dispatched through InvokeAsync because this
            // method is also reached from the audio player's event handler, not only from UI
            // events.
            InvokeAsync(() =>
            {
                StateHasChanged();
                quranPageList.updatePages();
            });
        }

        /// <summary>
        /// Gère le chargement de nouvelles pages dans le composant lors des événements de défilement déclenchés par JavaScript.
        /// </summary>
        /// <param name="mPageNum"></param>
        /// <param name="before"></param>
        [JSInvokable]
        public void loadPagesAround(int mPageNum, bool before = false)
        {
            try
            {
                /// charger la page avant  pageNum/PagesCount
                if (before)
                {
                    Logger.LogInformation("load previous pages pageNum:" + mPageNum.ToString());
                    //ajouter autant de page que itemcount
                    for (int i = mPageNum; (i >= mPageNum - (itemsCount / 2) - loadCount) && i > 0; i--)
                    {
                        if (!pagesList.Contains(i))
                        {
                            pagesList.Add(i);
                            quranPageList.updatePage(i);
                        }
                    }
                    // Sorting puts the newly added lower pages in order, so pagesList[0] in the
                    // log is the lowest loaded page.
                    pagesList.Sort();
                    Logger.LogInformation("load new startval: " + pagesList[0].ToString()); 
                }
                else
                {
                    /// charger la page apres pageNum/PagesCount
                    Logger.LogInformation("load next pages mPageNum:" + mPageNum.ToString());
                    //ajouter autant de page que itemcount
                    for (int i = mPageNum; (i <= (mPageNum + (itemsCount / 2)) + loadCount) && i <= pagesCount; i++)
                    {
                        if (!pagesList.Contains(i))
                        {
                            pagesList.Add(i);
                            quranPageList.updatePage(i);
                        }
                    }
                    Logger.LogInformation("load new endval: " + pagesList[pagesList.Count()-1].ToString()); 
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "loadPagesAround");
            }
        }

        [JSInvokable]
        public async Task setFirstVisibleWord(int wordID, int pageNum, int firstVisibleAyaTxtId, int scrollTop)
        {
            try
            {
                FirstVisibleWord = wordID;
                FirstVisibleWordPage = pageNum;
                AppState.FirstVisibleWord = wordID;//GotoPage est async
                // Scroll direction comes from comparing the previously stored first-visible page
                // with the new one. That is why AppState.FirstVisibleWordPage is only overwritten
                // after both checks. A smaller page means the user scrolled up.
                if (AppState.FirstVisibleWordPage > pageNum )
                {
                    // charger la page avant 
                    if(pageNum < (pagesCount - itemsCount / 2) ) 
                        loadPagesAround(pageNum, before: true);
                }

                if (AppState.FirstVisibleWordPage < pageNum)
                {
                    // charger la page après 
                    if (pageNum <= pagesCount) 
                        loadPagesAround(pageNum);
                }
                AppState.FirstVisibleWordPage = pageNum;
                AppState.FirstVisibleWordObj.WordID = FirstVisibleWord;
                AppState.FirstVisibleWordObj.AyaTxtId = firstVisibleAyaTxtId;
                // GlobalPartNum is the part's AdditionalContent parsed as an integer. A
                // non-numeric value throws, and the exception is caught and logged below after the
                // word and page have already been stored.
                if(partsList != null)
                    AppState.FirstVisibleWordObj.GlobalPartNum = int.Parse(getPartFromWordId(FirstVisibleWord).AdditionalContent);

            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "setFirstVisibleWord");
            }
        }

        [JSInvokable]
        public async Task setSelectedWord(int wordID, int ayaNum, int ayaTxtId, int pageNum, string wordsPreview)
        {
            try
            {
                // Script sends word 0 to clear the selection. The selected word is replaced with
                // an empty DTO and the overlay is hidden.
                if (wordID == 0)
                {
                    AppState.SelectedWord = new WordInfoDTO();
                    JS.InvokeVoidAsync("BL_HideTopViewAdditionnalData");
                    Logger.LogInformation("setSelectedWord to null");
                    return;
                }
                AppState.SelectedWord.WordID = wordID;
                AppState.SelectedWord.AyaNum = ayaNum;
                AppState.SelectedWord.AyaTxtId = ayaTxtId;
                AppState.SelectedWord.PageNum = pageNum;
                // If suratList or partsList is not loaded yet, these lookups throw. The fields set
                // above stay updated and the overlay is not shown.
                AppState.SelectedWord.SuraTitle = getSuratFromWordId(AppState.SelectedWord.WordID).SuraTitle;
                AppState.SelectedWord.WordsPreview = wordsPreview;
                AppState.SelectedWord.GlobalPartNum = int.Parse(getPartFromWordId(AppState.SelectedWord.WordID).AdditionalContent);
                Logger.LogInformation($"setSelectedWord  wordID {wordID} ayaNum {ayaNum} ayaTxtId {ayaTxtId} partnum:{AppState.SelectedWord.GlobalPartNum}");
                JS.InvokeVoidAsync("BL_ShowTopViewAdditionnalData");
                int globalPartNum = AppState.SelectedWord.GlobalPartNum;
                SelectedWordAdditionalData = new AdditionnalWordDataDTO()
                {
                    WordId = AppState.SelectedWord.WordID,
                    PartShortNum = QuranUtilities.GetTomonNumFromGlobalPartsNumber(globalPartNum <= 0 ? 1 : globalPartNum),
                    HizbNum = QuranUtilities.GetHizbNumFromGlobalPartsNumber(globalPartNum - 1 <= 0 ? 1 : globalPartNum - 1),
                    SuratTitle = AppState.SelectedWord.SuraTitle
                };
                // The overlay receives four strings: the hizb label with its number, the long part
                // text, the part as "n/8", and the sura label with its title.
                JS.InvokeVoidAsync("BL_SetTopViewAdditionnalData",
                    "الحزب " + SelectedWordAdditionalData.HizbNum.ToString(),
                    StringNumbersExtenstions.GetLongPartTxt(SelectedWordAdditionalData.PartShortNum),
                    SelectedWordAdditionalData.PartShortNum.ToString() + "/8",
                    "سورة " + SelectedWordAdditionalData.SuratTitle);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "setSelectedWord");
            }
        }


        [JSInvokable]
        public async Task LogFromJS(string message)
        {
            Logger.LogInformation("LogFromJS:" + message);
        }

        [JSInvokable]
        public void loadNextPage()
        {
            try
            {
                Logger.LogInformation("loadNextPage enval:" + endVal.ToString() + " startVal:" + startVal.ToString());
                // Sliding forward stops once endVal passes the last page. Otherwise endVal is
                // added before being incremented: with startVal 6 and endVal 15, page 15 is added
                // and the window becomes 7–16.
                if (endVal > pagesCount)
                {
                    return;
                }
                pagesList.Add(endVal++);
                startVal++;
                //remove The Previous Page
                if (pagesList.Count() >= itemsCount)
                {
                    pagesList.RemoveAt(0);
                }
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "loadNextPage");
            }
        }

        [JSInvokable]
        public void loadPreviousPage()
        {
            try
            {
                Logger.LogInformation("loadPreviousPage enval:" + endVal.ToString() + " startVal:" + startVal.ToString());
                // Page 1 is the lower limit. With startVal 6 and endVal 15, page 5 is inserted at
                // the front through the pre-decrement, the window becomes 5–14, and the last
                // element is dropped once the list reaches itemsCount.
                if (startVal - 1 <= 0)
                {
                    return;
                }
                pagesList.Insert(0, --startVal);
                endVal--;
                //remove The last Page
                if (pagesList.Count() >= itemsCount)
                {
                    pagesList.RemoveAt(pagesList.Count() - 1);
                }
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "loadPreviousPage");
            }
        }

        #endregion components

        #region loadDataFromLocalStorage
        private async Task loadStoredValues()
        {
            try
            {
                // int.TryParse writes 0 when the key is missing or not numeric. The first-render
                // logic treats 0 as "no stored position".
                int.TryParse(await localStorage.GetItemAsync<string>("FirstVisibleWord"), out FirstVisibleWord);
                int.TryParse(await localStorage.GetItemAsync<string>("FirstVisibleWordPage"), out FirstVisibleWordPage);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "loadStoredValues");
            }
        }
        #endregion

        protected override async Task OnInitializedAsync()
        {
            try
            {

                pagesCount = AppState.Mushaf.PagesCount;
                Logger.LogInformation("QuranApp OnInitializedAsync started. pagescount:" + pagesCount.ToString());
                // The reference has to exist before script can call loadPagesAround,
                // setFirstVisibleWord, setSelectedWord and the other [JSInvokable] methods.
                dotNetListPageHelper = DotNetObjectReference.Create(this);
                JS.InvokeVoidAsync("BL_initdotNetListPageHelperObj", dotNetListPageHelper);  // your Blazor class instance
                
                // A missing or non-positive page falls back to page 1 and marks both inputs as
                // empty. The stored position can then still take over in OnAfterRenderAsync.
                if (PageNumInput <= 0)
                {
                    EmptyPageNumInput = true;
                    EmptyWordIdInput = true;
                    PageNumInput = 1;
                    WordIdInput = 0;
                }

                // A page beyond the mushaf is lowered to the last page, and the word is dropped
                // because it cannot belong to that page.
                if (PageNumInput > pagesCount)
                {
                    PageNumInput = pagesCount;
                    WordIdInput = 0;
                }
                if (WordIdInput <= 0)
                {
                    EmptyWordIdInput = true;
                }

                if (isFirstGoToPage)
                {
                    UIEventsHandler.InitUIEventsHandler(this);
                }

            }
            catch (Exception ex) { Logger.LogError(ex, "OnInitializedAsync"); }
        }


        public async Task loadPartsSurats()
        {
            try
            {
                Logger.LogInformation("QuranApp loadPartsSurats is started.");                
                // The parts list feeds getPartFromWordId. Parts with PartShortNum 0 are copied
                // into ahzabList.
                partsList = await QuranDALService.GetListPartsDTOAsync(AppState.Mushaf.MushafId,4);
                suratList = await QuranDALService.GetListSuraDTOAsync(AppState.Mushaf.MushafId);
                ahzabList = partsList.Where(z => z.PartShortNum == 0).ToList();
                Logger.LogInformation("QuranApp loadPartsSurats is finished. Surat Count:" + suratList.Count().ToString());
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "loadPartsSurats");
            }
        }

        /// <summary>
        /// Reapplies styles through the settings component and pushes the current dark-mode flag to
        /// the home UI. Both child references must already be set by rendering.
        /// </summary>
        public void UpdateUserStyle()
        {
            usersSettingComp.UpdateUserStyle();
            _QuranHomeUI.IsDarkMode = UsersSettingsManager.GetCurrent().IsDarkMode;
        }

        private bool IsCurrentSettingsDarkMode()
        {
            if (currentUserSettings == null) return false;
            return currentUserSettings.IsDarkMode;
        }


        #region Events from the controls
        /// <summary>
        /// initialization after the first rendering, all loaded
        /// </summary>
        /// <param name="firstRender"></param>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                if (firstRender)
                {
                    // Everything in this block runs once. loadPartsSurats is started without
                    // awaiting, so settings and marks load while parts and suras are still
                    // arriving.
                    JS.InvokeVoidAsync("BL_HideTopViewAdditionnalData");

                    loadPartsSurats();
                    await UsersSettingsManager.LoadStoredValues();
                    currentUserSettings = UsersSettingsManager.GetCurrent();
                    UpdateUserStyle();
                    await MarksManager.LoadStoredValues();
                    await MarksManager.GetMarkDTOList(AppState.Mushaf.MushafId);     
                }
                
                // The audio player reference is only set after rendering, so the hookup is retried
                // on each render until it succeeds.
                if (_QuranAudioPlayer != null && (quranAudioPlayerEventsSetted == false) )
                {
                    setQuranAudioPlayerEvents();
                }
                // Start position priority: a valid page and word from the parameters, then the
                // page parameter alone, then the stored word and page, then the stored page, and
                // finally page 1. Example: PageNumInput 5 without a word opens page 5 even if a
                // word is stored.
                if (isFirstGoToPage)
                {
                    await loadStoredValues();
                    if (!EmptyPageNumInput && !EmptyWordIdInput)
                    {
                        GotoWord(PageNumInput, WordIdInput);
                    }
                    else if (!EmptyPageNumInput && EmptyWordIdInput)
                    {
                        GotoPage(PageNumInput);
                    }
                    else if (FirstVisibleWord != 0 && FirstVisibleWordPage != 0)
                    {
                        GotoWord(FirstVisibleWordPage, FirstVisibleWord);
                    }
                    else if (FirstVisibleWordPage != 0)
                    {
                        GotoPage(FirstVisibleWordPage);
                    }
                    else GotoPage(1);

                    isFirstGoToPage = false;
                    // Script gets the larger of the requested page and the stored page.
                    JS.InvokeVoidAsync("BL_setCssPageHeightToGlobalVariable", "--quran-minpage-height", PageNumInput > FirstVisibleWordPage ? PageNumInput : FirstVisibleWordPage);
                }
                isFirstGoToPage = false;
                // Marks are pushed after every render, without awaiting, so marks on newly loaded
                // pages get drawn.
                UpdateMarksAsync();

                if (firstRender)
                {
                    // The version check is started without awaiting, so rendering does not wait
                    // for it.
                    CheckVersionInBackground();
                }
            }
            catch (Exception ex) { Logger.LogError(ex, "OnAfterRenderAsync"); }
        }
        #endregion

        #region HomeButtons
        private async Task CheckVersionInBackground()
        {
            try
            {
                // Check if we're on mobile platform first
                var isMobile = await VersionCheckService.IsMobileApp();
                // Only the mobile app checks for a newer version. Elsewhere the method returns
                // before any network call.
                if (!isMobile) return;

                var version = await VersionCheckService.CheckLatestVersionAsync(Snackbar, false);
                // The component may be disposed while the check is pending, so the result is
                // stored only if it is still alive.
                if (!_isDisposed)
                {
                    latestversion = version;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Version check failed: " + ex.Message);
            }
        }
        public void ToggleDarkMode()
        {
            try
            {
                UsersSettingsManager.ToggleNightModeForCustom();
                currentUserSettings = UsersSettingsManager.GetCurrent();
                // Going back to the current first visible word rebuilds the page window, keeping
                // the reading position after the theme changes.
                GotoWord(AppState.FirstVisibleWordPage, AppState.FirstVisibleWord);
                UpdateUserStyle();
            }
            catch (Exception ex) { Logger.LogError(ex, "ToggleDarkMode"); }
        }
        #endregion

        #region Marks

        /// <summary>
        /// ajout des marks au quran
        /// </summary>
        /// 
        public async Task UpdateMarksAsync()
        {
            try
            {
                // Only marks for the pages currently in pagesList are requested.
                var marks = MarksManager.GetPageMarks(pagesList);
                Logger.LogInformation("marks:" + marks);
                // An empty string means no marks fall on the loaded pages; the call still clears
                // a mark just deleted or cleared.
                await JS.InvokeVoidAsync("BL_setMarks", marks);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "UpdateMarks");
            }
        }

        #endregion


        #region Color Picker

        public ColorPickerMode ColorPickerMode { get; set; }
        private MudColorPicker _mudColorPicker;
        private bool _mudColorPickerIsVisible;

        /// <summary>
        /// Settings are saved only when the picker closes. bGColorPickerValueChanged changes the
        /// in-memory settings without saving.
        /// </summary>
        private void bGColorPickerClosed()
        {
            _mudColorPickerIsVisible = false;
            UsersSettingsManager.Save();
        }

        #endregion

        #region AudioPlayerMenuEvents

        private bool quranAudioPlayerEventsSetted = false;
        private void setQuranAudioPlayerEvents()
        {
            Logger.LogInformation("setQuranAudioPlayerEvents");
            // The flag prevents a second subscription to AyaAudioStarted, which would run
            // OnAyaAudioStarted twice per aya. If AppState has no player yet, the flag stays false
            // so a later render can retry.
            if (quranAudioPlayerEventsSetted == true) return;
            if (AppState.QuranAudioPlayer == null) return;
            AppState.QuranAudioPlayer.AyaAudioStarted += OnAyaAudioStarted;
            quranAudioPlayerEventsSetted = true;
        }
        #endregion

        #region PopupEvents
        private void bGColorPickerValueChanged(MudColor color)
        {
            
            // The colour comes from _colorValue, which ColorsEventHandler sets before calling
            // this. It goes into the day or the night background depending on the current mode.
            if (currentUserSettings != null)
            {
                if (currentUserSettings.IsDarkMode == false)
                {
                    currentUserSettings.QuranTheme.QuranBgColor = _colorValue;
                }
                else
                {
                    currentUserSettings.QuranTheme.QuranBgNightColor = _colorValue;
                }
                UpdateUserStyle();
                GotoWord(AppState.FirstVisibleWordPage, AppState.FirstVisibleWord);
            }
        }
        #endregion

        void IDisposable.Dispose()
        {
            dotNetListPageHelper?.Dispose();
            // The handler is removed only when it was added, and _isDisposed tells a pending
            // version check to drop its result.
            if (quranAudioPlayerEventsSetted)
                AppState.QuranAudioPlayer.AyaAudioStarted -= OnAyaAudioStarted;
            _isDisposed = true;
        }

        #region quranAudioPlayer
        protected async void OnAyaAudioStarted(object sender, AyaAudioEventArgs e)
        {
            Logger.LogInformation("OnAyaAudioStarted " + e.AyaAudio.AyaTxtId.ToString() + " pagenum:" + e.AyaAudio.PageNum.ToString());
            // LastAyaAudio is null for the first aya played, so there is no previous highlight to
            // remove.
            if(e.LastAyaAudio != null)
            {
                JS.InvokeVoidAsync("BL_removeElementStyleByClass", "aid_" + e.LastAyaAudio.AyaTxtId.ToString(), "currentAudioAya");
            }
            // Scrolling targets the element for the previous aya text id while the highlight goes
            // to the current aya. For AyaTxtId 42, the focus is ".atid_41" and "currentAudioAya"
            // is applied to "aid_42".
            GotoElementAtPageNum(e.AyaAudio.PageNum, ".atid_" + (e.AyaAudio.AyaTxtId-1).ToString(), elementToGetNewClass: "aid_" + e.AyaAudio.AyaTxtId.ToString(), classToApply: "currentAudioAya");
            InvokeAsync(StateHasChanged);
            // Pages after the playing page are loaded as well, so playback can move on without
            // waiting for scroll-triggered loading.
            loadPagesAround(e.AyaAudio.PageNum,false);
            JS.InvokeVoidAsync("BL_ListPagesHasRendered");
        }

        #endregion

        #region getImportantIndexs
        ISuraDTO getSuratFromWordId(int wordID)
        {
            // Keeps the suras whose starting word is at or before wordID and takes the one with
            // the highest SuraNum. Example: with suras starting at words 1, 8 and 300, word 10
            // resolves to the sura starting at 8. It returns null when no sura qualifies.
            return suratList.Where(z => wordID >= z.WordId).OrderByDescending(z => z.SuraNum).FirstOrDefault();
        }

         IPartDTO getPartFromWordId(int wordID)
        {
           // Takes the first part, in the order the service returned them, whose WordId is at or
           // after wordID.
           IPartDTO part = partsList.Where(z => wordID <= z.WordId).FirstOrDefault();
            // A word past every part's WordId gets a new DTO numbered one above the last part.
            // Example: a last AdditionalContent of "59" gives "60", and every other field keeps
            // its default.
            if(part == null)
            {
                part = partsList.ToList()[partsList.Count()-1];
                var partNum = int.Parse(part.AdditionalContent)+1;
                var itempart = new PartDTO() { AdditionalContent = partNum.ToString() };
                
                Logger.LogInformation("Result PartShortNum:" + itempart.PartShortNum.ToString() +" WordId:"+ itempart.WordId.ToString() + " AdditionalContent:"+itempart.AdditionalContent);
                return itempart;
            }
            return part;
        }
        #endregion


        #region menu Events

        public void ColorsEventHandler(quranRCL.Shared.Models.ColorPickerMenuEventArgs eventArgs)
        {
            _colorValue = eventArgs.color;
            bGColorPickerValueChanged(new MudColor(_colorValue));
        }

        public void EventHandler(quranRCL.Shared.Models.ButtonMenuEventArgs eventArgs)
        {
            // Each action string is a menu button event. An unknown action, or
            // "menu_night_mode.ondblclick", does nothing.
            switch (eventArgs.action)
            {
                case "menu_sowar_list.click":
                    _QuranDataModalUI.ToggleCanvas();
                    QuranDataModalUIActiveTab = UIListTabTitles.Surat;
                    break;
                case "menu_ahzab_list.click":
                    _QuranDataModalUI.ToggleCanvas();
                    QuranDataModalUIActiveTab = UIListTabTitles.Ahzab;
                    break;
                case "menu_pages_list.click":
                    _QuranDataModalUI.ToggleCanvas();
                    QuranDataModalUIActiveTab = UIListTabTitles.Pages;
                    break;
                case "menu_audio.click":
                    // The audio menu only exists after the drawer has been rendered once. Until
                    // then the open flag is set and a render is forced, and after that the
                    // existing component opens its own drawer.
                    if (_AudioMenu == null)
                    {
                        _OpenAudioMenuDrawer = true;
                        StateHasChanged();
                        JS.InvokeVoidAsync("BL_hideBottomMenu");
                    }
                    else
                    {
                        _AudioMenu.OpenDrawerFunc(Anchor.Bottom);
                        JS.InvokeVoidAsync("BL_hideBottomMenu");
                    }
                    break;
                case "menu_help.click":
                    Logger.LogInformation("menu_help.click");
                    _HelpMenu.OpenDrawerFunc(Anchor.Right);
                    JS.InvokeVoidAsync("BL_hideBottomMenu");
                    break;
                case "menu_search.click":
                    _QuranDataModalUI.ToggleCanvas();
                    QuranDataModalUIActiveTab = UIListTabTitles.Search;

                    break;
                case "menu_night_mode.click":
                    ToggleDarkMode();
                    break;
                case "menu_night_mode.ondblclick":
                    break;
                case "menu_font_increase.click":
                    // Font changes return a new page count. The jump back to the current word then
                    // rebuilds the window for the new layout.
                    itemsCount = UsersSettingsManager.IncreaseQuranFontForCustom();
                    UpdateUserStyle();
                    GotoWord(AppState.FirstVisibleWordPage, AppState.FirstVisibleWord);
                    JS.InvokeVoidAsync("BL_showBottomMenu");
                    break;
                case "menu_font_decrease.click":
                    itemsCount = UsersSettingsManager.DecreaseQuranFontForCustom();
                    UpdateUserStyle();
                    GotoWord(AppState.FirstVisibleWordPage, AppState.FirstVisibleWord);
                    JS.InvokeVoidAsync("BL_showBottomMenu");
                    break;
                case "menu_reading_autoscroll_stop.click":
                    readingAutoScroll = false;
                    readingAutoScrollState = "stop";
                    StateHasChanged();
                    // Stop and pause both send speed 0, differing only in the state string. Resume
                    // and start send the current readingSpeed.
                    JS.InvokeVoidAsync("BL_updateReadingSpeed", 0, "stop");
                    break;
                case "menu_reading_autoscroll_resume.click":
                    readingAutoScroll = true;
                    readingAutoScrollState = "play";
                    StateHasChanged();
                    JS.InvokeVoidAsync("BL_updateReadingSpeed", readingSpeed, "play");
                    break;
                case "menu_reading_autoscroll_pause.click":
                    readingAutoScroll = true;
                    readingAutoScrollState = "pause";
                    StateHasChanged();
                    JS.InvokeVoidAsync("BL_updateReadingSpeed", 0, "pause");
                    break;
                case "menu_reading_autoscroll_up.click":
                    readingSpeed = UsersSettingsManager.IncreaseReadingSpeed();
                    StateHasChanged();
                    JS.InvokeVoidAsync("BL_updateReadingSpeed", readingSpeed, "up");
                    break;
                case "menu_reading_autoscroll_down.click":
                    readingSpeed = UsersSettingsManager.DecreaseReadingSpeed(); 
                    StateHasChanged();
                    JS.InvokeVoidAsync("BL_updateReadingSpeed", readingSpeed, "down");
                    break;
                case "menu_reading_autoscroll.click":
                    readingAutoScroll = true;
                    readingAutoScrollState = "play";
                    // Starting auto-scroll reloads the speed from settings, so a speed saved
                    // earlier is used.
                    readingSpeed = UsersSettingsManager.GetReadingSpeed();
                    StateHasChanged();
                    JS.InvokeVoidAsync("BL_updateReadingSpeed", readingSpeed, "play");
                    break;
                case "menu_reading_autoscroll_hide.click":
                    JS.InvokeVoidAsync("BL_hideScrollMenu");
                    break;
                case "menu_bg_color_settings.click":
                    currentUserSettings = UsersSettingsManager.GetCurrent();
                    // The picker opens with the background colour of the active mode, so day and
                    // night colours are edited separately.
                    if (currentUserSettings.IsDarkMode == false)
                    {
                        _colorValue = currentUserSettings.QuranTheme.QuranBgColor;
                    }
                    else
                    {
                        _colorValue = currentUserSettings.QuranTheme.QuranBgNightColor;
                    }
                    UpdateUserStyle();
                    _mudColorPickerIsVisible = true;
                    break;

            }
        }
        #endregion
    }


}
