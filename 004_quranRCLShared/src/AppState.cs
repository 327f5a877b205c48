/*
 * Holds shared reader state for a Blazor app and cascades itself to its child content, showing a
 * splash screen until the mushaf for MushafId has loaded. On initialization it restores the
 * current page and first visible word from browser local storage, then fetches the mushaf through
 * the data service. After that, changes to the page and first-visible-word properties are written
 * back to local storage on background tasks, while aya selection changes are only logged.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using quranRCL.Shared.AudioPlayer;
using quranRCL.Shared.DownloadManager;

namespace quranRCL.Shared;

public class AppState : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    
    [Parameter] public int MushafId { get; set; }
    
    
    [Parameter]
    public bool IsWebApp { get; set; }

    private int _selectedAyaId;

    public int SelectedAyaId
    {
        get => _selectedAyaId;
        set
        {
            // Only a changed value starts a task, so reassigning the same aya id does nothing; the
            // task is not awaited, so the setter returns before it runs.
            if (_selectedAyaId != value)
            {
                _selectedAyaId = value;
                new Task(async () => { await setSelectedAyaIdAsync(value); }).Start();
            }
        }
    }

    private int _firstVisibleWord;

    public int FirstVisibleWord
    {
        get => _firstVisibleWord;
        set
        {
            if (_firstVisibleWord != value)
            {
                _firstVisibleWord = value;
                // The write runs later and reads FirstVisibleWordObj at that time, so assign
                // FirstVisibleWordObj first to store matching aya and part numbers.
                new Task(async () => { await setFirstVisibleWordAsync(value); }).Start();
            }
        }
    }

    private int _firstVisibleWordPage;

    public int FirstVisibleWordPage
    {
        get { return _firstVisibleWordPage; }
        set
        {
            if (_firstVisibleWordPage != value)
            {
                _firstVisibleWordPage = value;
                new Task(async () => { await setFirstVisibleWordPageAsync(value); }).Start();
            }
        }
    }

 

    public WordInfoDTO SelectedWord { get; set; }



    public WordInfoDTO FirstVisibleWordObj { get; set; }

    private int _currentPage;
    public int CurrentPage
    {
        get { return _currentPage; }
        set {
            // Logged on every assignment, even when the value is unchanged and nothing is stored.
            Logger.LogInformation($"current page is set to {value}");

            if (_currentPage != value)
            {
                _currentPage = value;
                // Moving from page 5 to 6, for example, stores 6 under the CurrentPage key without
                // blocking the caller.
                new Task(async () => { await setCurrentPageAsync(value); }).Start();
            }
        }
    }
    
    public IMushafDTO Mushaf { get; set; }
    [Inject] private IQuranDALService QuranDALService { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private ILocalStorageService localStorage { get; set; }
    [Inject] private ILogger<QuranApp> Logger { get; set; }
    public QuranAudioPlayer QuranAudioPlayer { get; set; }

    public DownloadsManager DownloadsManager { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Descendants receive this instance as a cascading parameter of type AppState.
        builder.OpenComponent<CascadingValue<AppState>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            // Mushaf stays null until OnInitializedAsync finishes its fetch, so child content
            // never renders without it.
            if (Mushaf != null)
            {
                content.AddContent(3, ChildContent);
            }
            else
            {
                content.AddMarkupContent(4, "<div class=\"pageContainer\"><div style=\"height:100vh!important;\" class=\"slider\"><div class=\"container splash\"><div class><img src=\"_content/quranRCL/ressources/images/quranbg.png\" class=\"imgLoadingPage center\"></div>\n                    <p style=\"text-align: center;  padding:20px;\">\n                            ... اكتملت تهيئة تطبيق المصحف المحمدي الرقمي<br></p></div></div></div>");
            }
        }));
        builder.CloseComponent();
    }

    private async Task setCurrentPageAsync(int value)
    {
        await localStorage.SetItemAsync<int>("CurrentPage", value);
    }


    private async Task setSelectedWordIdAsync(int value)
    {
        Logger.LogInformation($"selectedWordId is set to {SelectedWord.WordID}");
    }

    private async Task setSelectedAyaIdAsync(int value)
    {
        Logger.LogInformation($"selectedAyaId is set to {SelectedAyaId}");
    }

    private async Task setFirstVisibleWordAsync(int value)
    {
        // These three keys are read back together by LoadStoredValues.
        await localStorage.SetItemAsync<int>("FirstVisibleWord", value);
        await localStorage.SetItemAsync<int>("FirstVisibleWordAyaTxtId", FirstVisibleWordObj.AyaTxtId);
        await localStorage.SetItemAsync<int>("FirstVisibleWordPartNum", FirstVisibleWordObj.GlobalPartNum);

    }

    private async Task setFirstVisibleWordPageAsync(int value)
    {
        await localStorage.SetItemAsync<int>("FirstVisibleWordPage", value);
    }


    protected override async Task OnInitializedAsync()
    {
        // The DTOs are created first because LoadStoredValues writes restored ids into
        // FirstVisibleWordObj; the mushaf is fetched last, and once it is set the child content
        // replaces the splash on the next render.
        this.SelectedWord = new WordInfoDTO();
        this.FirstVisibleWordObj = new WordInfoDTO();
        await LoadStoredValues();
        Mushaf = await QuranDALService.GetMushafDTOAsync(MushafId);

    }

    protected async Task OnAfterRenderAsync()
    {

    }

    public async Task LoadStoredValues()
    {

        // Assigns backing fields directly, bypassing the setters, so restoring starts no tasks
        // that write the same values back; a missing or unparsable entry leaves zero, since
        // int.TryParse outputs zero on failure.
        int.TryParse(await localStorage.GetItemAsync<string>("CurrentPage"), out _currentPage);
               
        int.TryParse(await localStorage.GetItemAsync<string>("FirstVisibleWord"), out _firstVisibleWord);
        int.TryParse(await localStorage.GetItemAsync<string>("FirstVisibleWordPage"), out _firstVisibleWordPage);

        // Keeps the restored word id on the object in step with FirstVisibleWord.
        FirstVisibleWordObj.WordID = _firstVisibleWord;

        int.TryParse(await localStorage.GetItemAsync<string>("FirstVisibleWordAyaTxtId"), out var ayaTxtId);
        FirstVisibleWordObj.AyaTxtId = ayaTxtId;

        int.TryParse(await localStorage.GetItemAsync<string>("FirstVisibleWordPartNum"), out var partNum);
        FirstVisibleWordObj.GlobalPartNum = partNum;

        Logger.LogInformation("LoadStoredValues is finished.");
    }
}
