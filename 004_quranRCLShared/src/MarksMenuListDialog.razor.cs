using Microsoft.AspNetCore.Components;
using MudBlazor;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.Models;
using Quran.Application.Shared.Common.ModelsDTO;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared;

/// <summary>
/// List of the bookmarks opened by MarksMenu. With go, a click jumps to the mark; with save, a
/// click moves the mark to the selected word, or else to the first visible word.
/// </summary>
public partial class MarksMenuListDialog : ComponentBase
{
    [Parameter] public MarksBtnAction Action { get; set; }
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }
    [CascadingParameter] private AppState AppState { get; set; }
    [Inject] private IMarkManager MarksManager { get; set; }
    [Inject] private IQuranDALService QuranDALService { get; set; }
    [Inject] private IUIEventsHandler UIEventsHandler { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }

    /// <summary>
    /// Words kept in a mark's preview, as many as in the part previews.
    /// </summary>
    private const int PreviewWordsCount = 4;
    private List<IMarkDTO> marks = new List<IMarkDTO>();

    protected override async Task OnInitializedAsync()
    {
        marks = await MarksManager.GetMarkDTOList(AppState.Mushaf.MushafId);
    }

    private async Task MarkClicked(IMarkDTO mark)
    {
        if (Action == MarksBtnAction.go)
        {
            // QuranApp.GotoMark tells the reader when the mark is empty.
            UIEventsHandler.OnEventRaised(UIEventsSenderType.GoMarkListItem, mark, UIEventType.Click);
            MudDialog.Close(DialogResult.Ok(true));
            return;
        }
        WordInfoDTO word = AppState.SelectedWord.WordID != 0 ? AppState.SelectedWord : AppState.FirstVisibleWordObj;
        // The data service gives the preview, sura, aya and page of the word the mark moves to.
        var marksData = await QuranDALService.GetMarksDataByMarks(new List<Mark> { new Mark { MarkId = mark.MarkId, Title = mark.Title, WordID = word.WordID } }, PreviewWordsCount, AppState.Mushaf.MushafId);
        var data = marksData.FirstOrDefault();
        if (data == null)
        {
            Snackbar.Add("لم تحدد أي كلمة.", Severity.Error);
            return;
        }
        await MarksManager.Update(new MarkDTO { MarkId = mark.MarkId, Title = mark.Title, WordsPreview = data.WordsPreview, SuraTitle = data.SuraTitle, AyaNum = data.AyaNum, PageNum = data.PageNum, WordID = data.WordID }, AppState.Mushaf.MushafId);
        // QuranApp redraws the marks of the loaded pages on this event.
        UIEventsHandler.OnEventRaised(UIEventsSenderType.SaveMarkListItem, mark, UIEventType.Click);
        Snackbar.Add("تم حفظ العلامة: " + mark.Title + ".", Severity.Success);
        MudDialog.Close(DialogResult.Ok(true));
    }

    /// <summary>
    /// The list is read again once the management dialog closes, as marks may have been added,
    /// renamed, cleared or deleted there.
    /// </summary>
    private async Task OpenMarksCRUDDialog()
    {
        var options = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true };
        var dialog = await DialogService.ShowAsync<MarksCRUDDialog>("", options);
        await dialog.Result;
        marks = await MarksManager.GetMarkDTOList(AppState.Mushaf.MushafId);
    }
}
