using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared.AudioPlayer;

/// <summary>
/// Drawer of the recitation: the recitor choice and every player action, raised through
/// IAudioPlayerUIEventsHandler on the player held by AppState.
/// </summary>
public partial class AudioMenu : ComponentBase
{
    [Parameter] public bool OpenDrawer { get; set; }
    [CascadingParameter] private AppState AppState { get; set; }
    [Inject] private IAudioPlayerUIEventsHandler AudioPlayerUIEventsHandler { get; set; }
    [Inject] private IJSRuntime JS { get; set; }

    /// <summary>
    /// The actions in menu order with their icon and label; ContextualAudioMenu shows the same
    /// list with icons only.
    /// </summary>
    internal static readonly (AudioPlayerUIActions Action, string Icon, string Label)[] Actions =
    {
        (AudioPlayerUIActions.Play, Icons.Material.Filled.PlayArrow, "تشغيل"),
        (AudioPlayerUIActions.SkipToSelectedAya, Icons.Material.Filled.PlaylistPlay, "من الآية المحددة"),
        (AudioPlayerUIActions.SkipToFirstVisibleAya, Icons.Material.Filled.VerticalAlignTop, "من أول آية ظاهرة"),
        (AudioPlayerUIActions.Pause, Icons.Material.Filled.Pause, "إيقاف مؤقت"),
        (AudioPlayerUIActions.Stop, Icons.Material.Filled.Stop, "إيقاف"),
        (AudioPlayerUIActions.PlayPreviousTrack, Icons.Material.Filled.SkipPrevious, "الآية السابقة"),
        (AudioPlayerUIActions.PlayNextTrack, Icons.Material.Filled.SkipNext, "الآية التالية"),
        (AudioPlayerUIActions.FastRewind, Icons.Material.Filled.FastRewind, "ترجيع"),
        (AudioPlayerUIActions.FastForward, Icons.Material.Filled.FastForward, "تقديم"),
        (AudioPlayerUIActions.RepeatCurrentAya, Icons.Material.Filled.Repeat, "إعادة الآية"),
    };

    private bool open = false;
    private Anchor anchor = Anchor.Bottom;

    /// <summary>
    /// QuranApp sets OpenDrawer when the audio button was pressed before this menu existed, so
    /// the drawer opens as soon as it is created.
    /// </summary>
    protected override void OnInitialized()
    {
        if (OpenDrawer) OpenDrawerFunc(Anchor.Bottom);
    }

    public void OpenDrawerFunc(Anchor anchor)
    {
        this.anchor = anchor;
        open = true;
        StateHasChanged();
    }

    /// <summary>
    /// Closing the drawer, by its overlay or otherwise, brings the bottom menu back.
    /// </summary>
    private async Task OpenChanged(bool value)
    {
        open = value;
        if (!open) await JS.InvokeVoidAsync("BL_showBottomMenu");
    }

    /// <summary>
    /// The setter of CurrentRecitorId stores the choice in the user settings.
    /// </summary>
    private void RecitorChanged(int recitorId)
    {
        AppState.QuranAudioPlayer.CurrentRecitorId = recitorId;
    }

    /// <summary>
    /// The handler is pointed at the current player before each action, since the player is
    /// created after the menus that raise its actions.
    /// </summary>
    internal static void RaiseAction(IAudioPlayerUIEventsHandler handler, AppState appState, AudioPlayerUIActions action)
    {
        handler.InitUIEventsHandler(appState.QuranAudioPlayer);
        handler.OnEventRaised(action, null, UIEventType.Click, null);
    }

    private void RaiseAction(AudioPlayerUIActions action) => RaiseAction(AudioPlayerUIEventsHandler, AppState, action);
}
