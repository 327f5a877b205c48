using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using quranRCL.Components;
using quranRCL.Shared.Commun.Interfaces;

namespace quranRCL.Shared;

/// <summary>
/// Help drawer: the edition's description, its certificate, and the latest version, either the
/// one found by the background check (LatestVersion) or the one found on demand here.
/// </summary>
public partial class HelpMenu : ComponentBase
{
    [Parameter] public IVersionInfo LatestVersion { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private IVersionCheckService VersionCheckService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private ILogger<HelpMenu> Logger { get; set; }

    private bool open = false;
    private Anchor anchor = Anchor.Right;
    private IVersionInfo checkedVersion;

    private IVersionInfo ShownVersion => checkedVersion ?? LatestVersion;

    public void OpenDrawerFunc(Anchor anchor)
    {
        this.anchor = anchor;
        open = true;
        StateHasChanged();
    }

    /// <summary>
    /// Closing the drawer brings the bottom menu back, as QuranApp hid it on opening.
    /// </summary>
    private async Task OpenChanged(bool value)
    {
        open = value;
        if (!open) await JS.InvokeVoidAsync("BL_showBottomMenu");
    }

    private DialogOptions dialogOptions = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true, FullWidth = true };

    private Task OpenMushafDef() => DialogService.ShowAsync<DialogMushafDef>("", dialogOptions);

    private Task OpenAttestation() => DialogService.ShowAsync<DialogAttestation>("", dialogOptions);

    /// <summary>
    /// The service tells the reader, through the snackbar, whether a newer version exists. A
    /// failed check is logged, as QuranApp's background check does.
    /// </summary>
    private async Task CheckVersion()
    {
        try
        {
            checkedVersion = await VersionCheckService.CheckLatestVersionAsync(Snackbar, true);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Version check failed: " + ex.Message);
        }
    }
}
