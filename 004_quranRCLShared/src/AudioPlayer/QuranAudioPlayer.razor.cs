/*
 * Renders a Quran recitation player bar and turns aya (verse) selections into a track and a time
 * position within one playlist that holds every recitor's audio files. On first render it loads
 * all recitors, puts their files into Playlist with sequential Ids, and hands the list to the
 * injected IAudioPlayer. The player reports back through the delegates set in OnInitializedAsync;
 * those handlers update state and re-render through InvokeAsync. Aya navigation runs
 * SkipToAyaAudioForWord, then SkipTo, then Play, then AudioPlayer.PlayAt. On a device, Play may
 * wait for a download and store its start values until FileDownloaded fires. Each time an aya
 * starts, the next aya's timing is looked up and passed back to the player, and the component
 * registers itself in the cascaded AppState.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using quranRCL.Shared.Managers;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.DownloadManager;
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using MudBlazor;

namespace quranRCL.Shared.AudioPlayer;

public class QuranAudioPlayer : ComponentBase, IDisposable
{
    private string? currentAyaId;
    /// <summary>
    /// The aya that was playing before currentAyaAudio; both are sent with AyaAudioStarted.
    /// </summary>
    private IAyaAudioDTO? lastAyaAudio;
    /// <summary>
    /// Set only by HandleOnAyaStartedEvent; repeat, rewind clamping and next or previous aya all
    /// start from it, and it stays null until an aya has started.
    /// </summary>
    private IAyaAudioDTO? currentAyaAudio;
    /// <summary>
    /// The aya that SkipToAyaAudioForWord looked up; its start, end and id become the SkipTo
    /// arguments.
    /// </summary>
    private IAyaAudioDTO? selectedAyaAudio;
    /// <summary>
    /// Created in OnInitializedAsync and released in Dispose.
    /// </summary>
    private DotNetObjectReference<QuranAudioPlayer>? dotNetQuranPlayerHelper;
    /// <summary>
    /// Play stores the start position, aya end time and aya id here when the file still has to be
    /// downloaded, and onFileDownloaded replays them.
    /// </summary>
    private int whenReadyTimePosition;
    private int whenReadyAyaTimeEnd;
    private int whenReadyAyaId;
    [Inject]
    private IAudioPlayer AudioPlayer { get; set; } = default!;
    [Inject]
    private IJSRuntime JS { get; set; } = default!;
    [Inject]
    private IUsersSettingsManager UsersSettingsManager { get; set; } = default!;
    [Inject]
    private IAudioPlayerManager AudioPlayerManager { get; set; }
    [Inject]
    private ILogger<QuranAudioPlayer> Logger { get; set; } = default!;
    /// <summary>
    /// Fixed pixel width that the seek, volume and slider-position formulas use as the width of the
    /// bar.
    /// </summary>
    private int browserWidth { get; set; } = 360;
    /// <summary>
    /// In milliseconds; the seek methods divide it by 1000 in integer arithmetic, which gives 3
    /// seconds.
    /// </summary>
    private int FastForwardStep { get; set; } = 3000;
    /// <summary>
    /// Lets onFileDownloaded start playback. Play events and deferred Play calls set it to true;
    /// pause, stop and immediate playback on a device set it to false.
    /// </summary>
    private bool playWhenReady { get; set; } = true;

    /// <summary>
    /// The plainest player bar: play, pause and loading states, the progress bar (a click seeks),
    /// the elapsed time, the volume slider and the playlist, the last two shown on demand.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "audioPlayer");

        __builder.OpenComponent<MudIconButton>(2);
        __builder.AddComponentParameter(3, "Icon", Icons.Material.Filled.PlayArrow);
        __builder.AddComponentParameter(4, "Class", playClass);
        // Play with all-null arguments resumes the current track, or else picks the selected or
        // first visible aya.
        __builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Play(null, null, 0, 0)));
        __builder.CloseComponent();
        __builder.OpenComponent<MudIconButton>(6);
        __builder.AddComponentParameter(7, "Icon", Icons.Material.Filled.Pause);
        __builder.AddComponentParameter(8, "Class", pauseClass);
        __builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Pause));
        __builder.CloseComponent();
        __builder.OpenComponent<MudProgressCircular>(10);
        __builder.AddComponentParameter(11, "Indeterminate", true);
        __builder.AddComponentParameter(12, "Size", Size.Small);
        __builder.AddComponentParameter(13, "Class", loadingClass);
        __builder.CloseComponent();

        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "class", "audioProgress");
        __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ProgressClicked));
        __builder.OpenElement(17, "div");
        __builder.AddAttribute(18, "class", "audioProgressBar");
        __builder.AddAttribute(19, "style", progressStyle);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.OpenElement(20, "span");
        __builder.AddAttribute(21, "class", "audioElapsed");
        __builder.AddContent(22, ElapsedTimer.ToString(@"mm\:ss"));
        __builder.CloseElement();

        __builder.OpenComponent<MudIconButton>(23);
        __builder.AddComponentParameter(24, "Icon", Icons.Material.Filled.VolumeUp);
        __builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleVolume));
        __builder.CloseComponent();
        // The slider follows the pointer only while it is pressed (sliderDown).
        __builder.OpenElement(26, "div");
        __builder.AddAttribute(27, "class", "audioVolume " + volumeClass);
        __builder.AddAttribute(28, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () => sliderDown = true));
        __builder.AddAttribute(29, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, () => sliderDown = false));
        __builder.AddAttribute(30, "onmousemove", EventCallback.Factory.Create<MouseEventArgs>(this, VolumeSliderMovedMouse));
        __builder.AddAttribute(31, "ontouchstart", EventCallback.Factory.Create<TouchEventArgs>(this, () => sliderDown = true));
        __builder.AddAttribute(32, "ontouchend", EventCallback.Factory.Create<TouchEventArgs>(this, () => sliderDown = false));
        __builder.AddAttribute(33, "ontouchmove", EventCallback.Factory.Create<TouchEventArgs>(this, VolumeSliderMovedTouch));
        __builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, VolumeSliderClick));
        __builder.OpenElement(35, "div");
        __builder.AddAttribute(36, "class", "audioVolumeBarFull");
        __builder.AddAttribute(37, "style", barFullStyle);
        __builder.CloseElement();
        __builder.OpenElement(38, "div");
        __builder.AddAttribute(39, "class", "audioVolumeSliderBtn");
        __builder.AddAttribute(40, "style", sliderBtnStyle);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.OpenComponent<MudIconButton>(41);
        __builder.AddComponentParameter(42, "Icon", Icons.Material.Filled.QueueMusic);
        __builder.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, TogglePlaylist));
        __builder.CloseComponent();
        __builder.OpenElement(44, "ul");
        __builder.AddAttribute(45, "class", "audioPlaylist " + playlistClass);
        foreach (var item in Playlist)
        {
            __builder.OpenElement(46, "li");
            // The list item whose Id matches CurrentTrack is marked as the current one.
            __builder.AddAttribute(47, "class", CurrentTrack?.Id == item.Id ? "currentTrack" : "");
            __builder.AddContent(48, item.Title);
            __builder.CloseElement();
        }
        __builder.CloseElement();

        __builder.CloseElement();
    }

    /// <summary>
    /// Must be supplied by an ancestor, because OnInitializedAsync dereferences it at once.
    /// </summary>
    [CascadingParameter]
    private AppState AppState { get; set; } = default!;

    /// <summary>
    /// Each class string begins with "displayNone" or "displayBlock"; the toggle methods read only
    /// that first word.
    /// </summary>
    protected string playlistClass = "displayNone";
    protected string volumeClass = "displayNone";
    protected string pauseClass = "displayNone";
    protected string loadingClass = "displayNone";
    protected string playClass = "displayBlock";
    protected string barFullStyle = "width: 90%";
    protected string sliderBtnStyle = "left: 93.25%";
    protected string progressStyle = "width: 0%";

    public List<IRecitorDTO>? RecitorsList { get; set; }
    public int CurrentIndex { get; set; } = 0;
    /// <summary>
    /// A backing value of 0 means "not loaded". The getter then reads the id from the user
    /// settings, and the setter saves it on a separate task only when the value changes.
    /// </summary>
    public int CurrentRecitorId {
        get {
            if (_currentRecitorId == 0)
            {
                _currentRecitorId = UsersSettingsManager.GetCurrentRecitorIdForCustom();
            }
            return _currentRecitorId;
        }
        set
        {
            if (_currentRecitorId != value)
            {
                _currentRecitorId = value;
                new Task(async () =>
                {
                    
                    UsersSettingsManager.SetCurrentRecitorIdForCustom(value);
                }).Start();
                
            }
        }
    }

    /// <summary>
    /// OnAfterRenderAsync writes this directly, so the id loaded from stored settings is not saved
    /// again.
    /// </summary>
    int _currentRecitorId { get; set; } = 0;
    /// <summary>
    /// Takes the GlobalPartNum of the word passed to SkipToAyaAudioForWord.
    /// </summary>
    public int CurrentPartNum { get; set; } = 0;

    public event EventHandler? LoadingStarted;
    public event EventHandler? PlayingStarted;
    public event EventHandler? PlayingPaused;
    public event EventHandler? PlayingStopped;
    /// <summary>
    /// Raised on the UI context each time an aya starts, with the new aya and the previous one.
    /// </summary>
    public event EventHandler<AyaAudioEventArgs>? AyaAudioStarted;
    public event EventHandler? AyaAudioTerminated;
    public string? RecitorDataUrl { get; set; }

    /// <summary>
    /// Setting this forwards the value to SetVolume, which also moves the slider bar and button.
    /// </summary>
    protected double Volume
    {
        get { return _volume; }
        set
        {
            _volume = value;
            SetVolume(value);
        }
    }

    private double _volume;

    protected TimeSpan ElapsedTimer { get; set; } = TimeSpan.Zero;

    /// <summary>
    /// Holds the files of every recitor in load order, and each item's Id equals its position, so
    /// Playlist[Id] returns that item.
    /// </summary>
    protected List<IPlaylistItem> Playlist = new();

    /// <summary>
    /// Null until Play chooses a track; Stop clears it again.
    /// </summary>
    public IPlaylistItem? CurrentTrack { get; set; } = default!;

    protected bool sliderDown = false;

    protected override async Task OnInitializedAsync()
    {
        dotNetQuranPlayerHelper = DotNetObjectReference.Create(this);
        // Every player notification runs through one of these delegates into the handlers below.
        AudioPlayer.OnPlay = async (_duration) => await HandleOnPlayEvent(_duration);
        AudioPlayer.OnStop = async () => await HandleOnStopEvent();
        AudioPlayer.OnPause = async () => await HandleOnPauseEvent();
        AudioPlayer.OnLoad = async () => await HandleOnLoadEvent();
        AudioPlayer.OnEnd = async () => await HandleOnEndEvent();
        AudioPlayer.OnStep = async (seek) => await HandleOnStepEvent(seek);
        AudioPlayer.OnAyaStart = async (ayaId, index) => await HandleOnAyaStartedEvent(ayaId, index);
        // Other parts of the app reach the player through AppState.
        AppState.QuranAudioPlayer = this;
        if (!AppState.IsWebApp)
        {
            AppState.DownloadsManager.FileDownloaded += onFileDownloaded;
        }
        Logger.LogInformation("QuranAudioPlayer initialized.");
    }
    /// <summary>
    /// The index is a playlist Id. Playback starts only if it is still wanted and either no track
    /// is chosen or the downloaded file is the current track, using the values Play stored.
    /// </summary>
    private async void onFileDownloaded(object? sender, int index)
    {
        if (this.playWhenReady)
        {
            if (this.CurrentTrack == null || this.CurrentTrack.Id==index)
            {
                await AudioPlayer.PlayAt(index, this.Playlist[index].File, whenReadyTimePosition, whenReadyAyaTimeEnd, whenReadyAyaId);
            }
        }
    }
    /// <summary>
    /// The download subscription and the JS callback reference are released here.
    /// </summary>
    void IDisposable.Dispose()
    {
        AppState.DownloadsManager.FileDownloaded -= onFileDownloaded;
        dotNetQuranPlayerHelper?.Dispose();
    }


    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs once. Recitors and settings load first, then each recitor's file list is appended
        // in turn, and only then is the player created with the complete list.
        if (firstRender)
        {
            RecitorsList = await AudioPlayerManager.GetRecitorsList();
            await UsersSettingsManager.LoadStoredValues();
            // Writes the backing field directly, so the setter does not save the value again.
            _currentRecitorId = UsersSettingsManager.GetCurrent().CurrentRecitorId;
            Logger.LogInformation("audioplayer load CurrentRecitorId : " + CurrentRecitorId.ToString());
            Logger.LogInformation("audioplayer comp GetRecitorsList is charged recitors count " + RecitorsList.Count());
            foreach (var recitor in RecitorsList)
            {
                var recitorData = await AudioPlayerManager.GetRecitorData(recitor.RecitorId);
                // A web build reads files from the recitor's source folder; a device build reads
                // them from the download folder.
                string recitorDataSrc = AppState.IsWebApp?recitorData.Src:AppState.DownloadsManager.DownloadPath;
                Logger.LogInformation("audioplayer comp GetRecitorData is charged for recitor id: " + recitor.RecitorId.ToString());
                Logger.LogInformation("audioplayer RecitorDataSrc: " + recitorDataSrc);
                // Ids continue from the current playlist length: if the first recitor has 3 files
                // they get 0, 1 and 2, and the next recitor's first file gets 3. A second address
                // is built from Src plus the file name.
                var playlistItems = recitorData.AudioFileDTOList
                    .Select((z, index) => new PlaylistItem(index + Playlist.Count(), z.FileName, Path.Combine(recitorDataSrc, z.FileName), recitorData.Src + z.FileName, z.AyaTxtId, recitor.RecitorId))
                    .ToList();
                Playlist.AddRange(playlistItems);
                Logger.LogInformation("loading Playlist count:" + Playlist.Count());
            }
            Logger.LogInformation("loading Playlist items count:" + Playlist.Count);
            // The player receives the whole playlist once, after every recitor is loaded.
            await AudioPlayer.CreateAudioPlayer(Playlist);
        }
    }

    public async void Play(int? index, int? timePosition, int ayaTimeEnd, int ayaId )
    {
        // A null index falls back to the current track's Id, so with a track loaded the first
        // branch below runs only when no track exists.
        index = (index == null) ? CurrentTrack?.Id : index;
        Logger.LogInformation($"Play called with id {index} timePosition {timePosition}");
        var trackId = 0;
        if (index == null && timePosition == null) // if first time and no saved setting, then lets start with first track and time position 0
        {
            if (CurrentTrack != null) //case where audion player comp is loaded after pausing another audio player for example switching from aya to Text View
            {
                trackId = CurrentTrack.Id;
                await AudioPlayer.PlayAt(CurrentTrack.Id, this.Playlist[0].File, 0, 0, 0);
            }
            else
            {
                // A non-zero selected word takes priority over the first visible aya. Both paths
                // return early because they call back into Play, through SkipTo, with an explicit
                // index.
                if (this.AppState.SelectedWord.WordID != 0)
                {
                    SkipToSelectedAya();
                }
                else
                {
                    SkipToFirstVisibleAya();
                }
                return;
            }
        }
        else
        {
            // A missing position means the start of the file.
            if (timePosition == null)
            {
                timePosition = 0;
            }
            trackId = (int)index;
            // if connected play otherwise play file from device
            if (AppState.IsWebApp)
            {
                await this.AudioPlayer.PlayAt(trackId, this.Playlist[trackId].File, (int)timePosition, ayaTimeEnd, ayaId);
            }
            else if (AppState.DownloadsManager.LoadAudioFile(trackId, this.Playlist[trackId].FileSrc, this.Playlist[trackId].File, this.Playlist[trackId].Title)== DownloadStatut.downloaded)
            {
                this.playWhenReady = false;
                await AudioPlayer.PlayAt(trackId, this.Playlist[trackId].File, (int)timePosition, ayaTimeEnd, ayaId);
            }
            else
            {
                this.playWhenReady = true;
                whenReadyTimePosition = (int)timePosition;
                whenReadyAyaTimeEnd = ayaTimeEnd;
                whenReadyAyaId = ayaId;
            }

        }

        // Set even when playback is deferred, so onFileDownloaded can match the finished download
        // against this Id.
        CurrentTrack = this.Playlist[trackId];
        // Play can run from player callbacks, so the re-render is queued on the component's
        // context.
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }

    /// <summary>
    /// The visible state change arrives afterwards through HandleOnPauseEvent; this only
    /// re-renders.
    /// </summary>
    public async void Pause()
    {
        await AudioPlayer.Pause();
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }

    public async void Previous()
    {
        // Stops at the first file, Id 0, or when nothing has played yet. It steps by file, not by
        // aya.
        var index = ((CurrentTrack?.Id ?? 0) - 1);
        if (index <0)
        {
            return;
        }
        SkipTo(index, 0, 0, 0);
    }
    /// <summary>
    /// The seek methods treat the returned value as seconds.
    /// </summary>
    public async Task<double> GetPosition()
    {
        var position = await this.AudioPlayer.GetPosition();
        Logger.LogInformation("getposition val:"+ position.ToString());
        return position;
    }

    /// <summary>
    /// Aya times are held in milliseconds and converted to seconds for the player; with no current
    /// aya nothing happens.
    /// </summary>
    public async void RepeatCurrentAya()
    {
        if (currentAyaAudio == null)
        {
            return;
        }

        this.AudioPlayer.RepeatCurrent(currentAyaAudio.TimeStart / 1000);
    }
    public async void FastForward()
    {
        // if not connected then jump only FastForwardStep, the device adds the position itself
        if (!AppState.IsWebApp)
        {
            this.AudioPlayer.Seek(FastForwardStep / 1000);
            return;
        }
        // On the web the target is absolute: a position of 10 s becomes 13 s.
        var position = await AudioPlayer.GetPosition();
        this.AudioPlayer.Seek((position) + FastForwardStep / 1000);
    }
    public async void FastRewind()
    {

        // if not connected then djump only FastForwardStep else compute position
        if (!AppState.IsWebApp)
        {
            // On a device the player receives a relative step of −3 seconds.
            this.AudioPlayer.Seek(-FastForwardStep / 1000);
        }
        else
        {
            var position = (await AudioPlayer.GetPosition()) - FastForwardStep / 1000;
            // On the web, rewinding is clamped so it never goes before the start of the current
            // aya, once an aya has started. At 12.5 s, inside an aya starting at 11 s, it lands on
            // 11 s rather than 9.5 s.
            double newPosition = currentAyaAudio == null || position > (currentAyaAudio.TimeStart / 1000) ? position : (currentAyaAudio.TimeStart / 1000);
            this.AudioPlayer.Seek(newPosition);
        }

    }
    /// <summary>
    /// Steps by aya, unlike Previous, which steps by file.
    /// </summary>
    public async void Next()
    {
        SkipToNextAya();
    }

    public async void SkipToSelectedAya()
    {
        SkipToAyaAudioForWord(this.AppState.SelectedWord);
    }
    public async void SkipToFirstVisibleAya()
    {
        var word = new WordInfoDTO { AyaTxtId = this.AppState.FirstVisibleWordObj.AyaTxtId + 1 }; //Debut de page avec + 1 case vide Ayas debuts de page FirstVisibleWordObj est n-1 car traiter par les observers js
        SkipToAyaAudioForWord(word);
    }

    /// <summary>
    /// With no aya started yet, Play falls back to the selected or first visible aya. Otherwise aya
    /// 5 leads to a lookup of aya 6.
    /// </summary>
    public async void SkipToNextAya()
    {
        if (currentAyaAudio == null)
        {
            this.Play(null, null, 0, 0);
            return;
        }
        var word = new WordInfoDTO { AyaTxtId = this.currentAyaAudio.AyaTxtId + 1 };
        SkipToAyaAudioForWord(word);
    }

    /// <summary>
    /// Does nothing before an aya has started or when the current aya has AyaTxtId 1.
    /// </summary>
    public async void SkipToPreviousAya()
    {
        if (currentAyaAudio == null || currentAyaAudio.AyaTxtId == 1)
        {
            return;
        }
        var word = new WordInfoDTO { AyaTxtId = this.currentAyaAudio.AyaTxtId - 1 };
        SkipToAyaAudioForWord(word);
    }

    /// <summary>
    /// Looks up the aya timing for the current mushaf and recitor, and stops with only a log line
    /// when none exists.
    /// </summary>
    private async void SkipToAyaAudioForWord(WordInfoDTO wordToPlay)
    {
        Logger.LogInformation("SkipToAyaAudioForWord started.");
        selectedAyaAudio = await AudioPlayerManager.getAyaAudioDTO(AppState.MushafId, CurrentRecitorId, wordToPlay.AyaTxtId);
        if (selectedAyaAudio == null)
        {
            Logger.LogInformation("SkipToAyaAudioForWord selectedAyaAudio not found for ayaid:" + wordToPlay.AyaTxtId);
            return;
        }
        Logger.LogInformation("get AyaAudioForWord finished ayaAudioId:" + selectedAyaAudio.AyaAudioId);

        // Picks the highest Id among the current recitor's files whose starting AyaId is at or
        // below the target. If files with Ids 10, 11 and 12 start at ayas 1, 8 and 15, aya 9 gives
        // 11. With no matching item, Max throws InvalidOperationException.
        var trackIndex = this.Playlist.Where(z => (z.RecitorId == this.CurrentRecitorId) && (z.AyaId <= wordToPlay.AyaTxtId)).Max(z => z.Id);
        if (trackIndex <= 0)
        {
            trackIndex = 0;
        }
        Logger.LogInformation("selectedindex:" + trackIndex);
        var timePosition = (int)selectedAyaAudio.TimeStart;
        Logger.LogInformation("timePosition:" + timePosition);
        this.CurrentPartNum = wordToPlay.GlobalPartNum;
        // The playing track is stopped before the jump; SkipTo also stops the track at
        // CurrentIndex.
        if (CurrentTrack != null)
        {
            await AudioPlayer.StopMultiple(CurrentTrack.Id);
        }
        // Passes the start and end times in milliseconds and the aya id, so the player knows where
        // the aya begins and ends.
        this.SkipTo(trackIndex, (int)(selectedAyaAudio.TimeStart), (int)(selectedAyaAudio.TimeEnd), selectedAyaAudio.AyaTxtId);
    }
    /// <summary>
    /// CurrentIndex is the last index the player reported in OnAyaStart, and that track is stopped
    /// before Play starts the new one.
    /// </summary>
    public async void SkipTo(int index, int? timePosition, int ayaTimeEnd, int ayaId)
    {
        await AudioPlayer.StopMultiple(CurrentIndex);
        this.Play(index, timePosition, ayaTimeEnd, ayaId);
    }

    public async void Stop()
    {
        // Track 0 is stopped when none is current. Clearing CurrentTrack means the next
        // argument-less Play goes through aya selection again.
        var trackId = (CurrentTrack == null ? 0 : CurrentTrack.Id);
        await this.AudioPlayer.Stop(trackId);
        CurrentTrack = null;
    }

    public async void SetVolume(double volume)
    {
        await this.AudioPlayer.Volume(volume);
        // The bar spans 90% of the width. An input of 50 gives 0.45, a bar width of 45%, and a
        // button at 360·0.45 + 18 − 25 = 155px.
        var sliderVolumeWidth = (volume * 90d) / 100d;
        barFullStyle = $"width: {sliderVolumeWidth * 100}%";
        sliderBtnStyle = $"left: {browserWidth * sliderVolumeWidth + browserWidth * 0.05 - 25}px";
    }

    /// <summary>
    /// Callback methods that each javascript event uses to communicate with C#
    /// occur on a background thread this means they have to use this.InvokeAsync() 
    /// for StateHasChanged(); to prevent it from trying to update the UI on a background thread
    /// </summary>
    private async Task HandleOnPlayEvent(double duration)
    {
        // A download that finishes after this will also start playback.
        playWhenReady = true;
        Logger.LogInformation("HandleOnPlayEvent called");
        PlayingStarted?.Invoke(this, EventArgs.Empty);
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }

    private async Task HandleOnAyaStartedEvent(int ayaId, int index)
    {
        // SkipTo later stops the track at this index.
        CurrentIndex = index;
        Logger.LogInformation("HandleOnAyaStartedEvent called");
        Logger.LogInformation("SkipToFirstVisibleAya started.");
        this.lastAyaAudio = this.currentAyaAudio;
        // if ayaId==0 index correspond to position of aya ie next aya if playlist corresponf to an aya part
        var ayaAudio = (ayaId == 0) ? await this.AudioPlayerManager.GetAyaAudioDataByIndex(AppState.MushafId, CurrentRecitorId, index) : await AudioPlayerManager.getAyaAudioDTO(AppState.MushafId, CurrentRecitorId, ayaId);
        if (ayaAudio == null)
        {
            return;
        }
        currentAyaAudio = ayaAudio;
        this.InvokeAsync(async () =>
        {
            AyaAudioStarted?.Invoke(this, new AyaAudioEventArgs() { AyaAudio = this.currentAyaAudio, LastAyaAudio = this.lastAyaAudio });
            StateHasChanged();
            // The result holds start, end and aya id in Item1, Item2 and Item3. Its track is found
            // with the same rule as in SkipToAyaAudioForWord, and all of it goes to the player
            // through setNextAyaData.
            var nextAyaData = await AudioPlayerManager.GetNextAyaData(AppState.MushafId, CurrentRecitorId, ayaAudio.AyaTxtId);
            var nextAyaId = nextAyaData.Item3;
            var nextTrackIndex = this.Playlist.Where(z => (z.RecitorId == this.CurrentRecitorId) && (z.AyaId <= nextAyaId))//who contain the minimum ayaId>= to nextAyaId
                .Max(z => z.Id);
            Logger.LogInformation($"AudioPlayer NextAyaData for ayaid {ayaAudio.AyaTxtId} is ayaId:{nextAyaData.Item3} index:{nextTrackIndex} timeStart:{nextAyaData.Item1} timeEnd:{nextAyaData.Item2}");
            this.AudioPlayer.setNextAyaData(nextTrackIndex, nextAyaData.Item1, nextAyaData.Item2, nextAyaData.Item3);
        });
    }
    private async Task HandleOnPauseEvent()
    {
        // A download that finishes while paused will not start playback.
        playWhenReady = false;
        Logger.LogInformation("HandleOnPause called");
        PlayingPaused?.Invoke(this, EventArgs.Empty);
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }

    private async Task HandleOnStopEvent()
    {
        // A stop also cancels deferred playback for a later download.
        playWhenReady = false;
        Logger.LogInformation("HandleOnStop called");
        PlayingStopped?.Invoke(this, EventArgs.Empty);
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }
    private async Task HandleOnStepEvent(double seek)
    {
        // The seek value is in seconds. The bar shows seek divided by the duration, so 30 s of a
        // 120 s track gives 25%, and CurrentTrack must be set.
        this.ElapsedTimer = TimeSpan.FromSeconds(seek);
        this.progressStyle = $"width: {seek / (CurrentTrack!.Duration.TotalSeconds) * 100}%";
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }
    private async Task HandleOnLoadEvent()
    {
        Logger.LogInformation("HandleOnLoadEvent called");
        // Hides the spinner once the player reports the file loaded.
        this.loadingClass = "displayNone";
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }
    private async Task HandleOnEndEvent()
    {
        Logger.LogInformation("HandleOnEndEvent called");
        if (CurrentTrack!.Id <= Playlist.Count)
        {
            // Next advances by aya through SkipToNextAya, not by file.
            this.Next();
        }
        this.InvokeAsync(() =>
        {
            StateHasChanged();
        });
    }
    private void TogglePlaylist()
    {
        // Flips the first word and adds an animation class: "displayNone" becomes "displayBlock
        // fadein", and then "displayNone fadeout".
        var result = this.playlistClass.Split(' ')[0] == "displayBlock" ? "displayNone" : "displayBlock";
        this.playlistClass = result;
        this.playlistClass = result == "displayBlock" ? this.playlistClass + " fadein" : this.playlistClass + " fadeout";
    }
    private void ToggleVolume()
    {
        var result = this.volumeClass.Split(' ')[0] == "displayBlock" ? "displayNone" : "displayBlock";
        this.volumeClass = result;
        this.volumeClass = result == "displayBlock" ? this.volumeClass + " fadein" : this.volumeClass + " fadeout";
    }

    private async void ProgressClicked(MouseEventArgs e)
    {
        // With a width of 360 and a 200 s track, a click at x = 90 seeks to 50 s; with no track it
        // seeks to 0.
        var rangePosition = CalculateSeekPosition(e.ClientX);
        await AudioPlayer.Seek(rangePosition);
    }
    private void VolumeSliderMovedMouse(MouseEventArgs e)
    {
        if (sliderDown)
        {
            var sliderVolume = this.CalculateVolume(e.ClientX);
            this.SetVolume(sliderVolume);
        }
    }

    private void VolumeSliderMovedTouch(TouchEventArgs e)
    {
        if (sliderDown)
        {
            // Only the first touch point sets the volume.
            var sliderVolume = this.CalculateVolume(e.Touches[0].ClientX);
            this.SetVolume(sliderVolume);
        }
    }

    private void VolumeSliderClick(MouseEventArgs e)
    {
        // A click sets the volume whether or not the pointer is pressed.
        var sliderVolume = this.CalculateVolume(e.ClientX);
        this.SetVolume(sliderVolume);
    }

    private double CalculateSeekPosition(double x)
    {
        // The click's x is turned into a fraction of the browser width, then into that share of
        // the track's duration in seconds.
        return x / browserWidth * (CurrentTrack?.Duration.TotalSeconds ?? 0);
    }
    
    private double CalculateVolume(double x)
    {
        // The bar begins 5% in and spans 90% of the width. At 360, x = 198 gives (198 − 18) / 324
        // ≈ 0.56, and the result is clamped to the range 0 to 1.
        var leftOffset = browserWidth * 0.05;
        var adjustedX = x - leftOffset;
        var volumeBarWidth = (90 * browserWidth) / 100;
        return Math.Min(1, Math.Max(0, adjustedX / volumeBarWidth));
    }

}
