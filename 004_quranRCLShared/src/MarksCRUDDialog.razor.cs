/*
 * Builds a MudBlazor dialog by hand with RenderTreeBuilder. The dialog lists marks from
 * IMarkManager, filters them by title and lets the user add, rename, delete or clear marks for the
 * mushaf held in the cascaded AppState. Three bool flags switch the dialog between two modes: a
 * list mode that shows the add button, search bar and list, and an edit mode that shows a title
 * field with save and cancel buttons. Every change goes through the manager, then raises a
 * SaveMarkListItem UI event, shows a snackbar and calls GetMarks, which reloads the list and
 * reapplies the current search text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Quran.Application.Shared.Common.Models;
using Quran.Application.Shared.Common.ModelsDTO;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared
{
    public class MarksCRUDDialog : ComponentBase
    {
        #region Injected services
        [Inject]
        private IUIEventsHandler UIEventsHandler { get; set; }
        /// <summary>
        /// Cascaded by the MudBlazor dialog host that opened this component; Submit and Cancel
        /// close the dialog through it.
        /// </summary>
        [CascadingParameter]
        MudBlazor.IMudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// AppState needs a non-null Mushaf, because Save, Delete and Clear pass
        /// AppState.Mushaf.MushafId with every write to the manager.
        /// </summary>
        [CascadingParameter]
        AppState AppState { get; set; }
        [Inject]
        private IMarkManager MarksManager { get; set; }
        #endregion

        #region Local fields declaration
        private string searchString = "";
        /// <summary>
        /// Mark bound to the edit panel: a fresh Mark after Add or Save, or the list entry picked
        /// by Edit. Save looks at its MarkId to choose between adding and updating.
        /// </summary>
        private Mark mark = new Mark();
        /// <summary>
        /// List from the last GetMarks call; Edit looks marks up here, while Delete and Clear read
        /// a fresh list from the manager instead.
        /// </summary>
        private List<Mark> marks = new List<Mark>();
        /// <summary>
        /// For each flag, true hides its part. Edit mode is hideEditPanel false with hideListPanel
        /// true, and list mode is the reverse, which is also the starting state.
        /// </summary>
        private bool hideEditPanel = true;
        private bool hideListPanel;
        private bool hideAddMarkBtn;
        /// <summary>
        /// Caption of the save button; Add and Edit each set their own label before the edit panel
        /// is shown.
        /// </summary>
        private string btnSaveTxt = "";
        #endregion

        #region Layout
        /// <summary>
        /// Sequence numbers here and in the helper methods identify source positions so the
        /// renderer can diff frames between renders, so keep each one fixed when moving code.
        /// DialogActions gets an empty fragment, so the dialog renders no actions.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "Class", "marks-crud-modal");
            builder.AddAttribute(2, "DialogContent", (RenderFragment)RenderDialogContent);
            builder.AddAttribute(3, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }

        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudContainer>(0);
            builder.AddAttribute(1, "Class", "marks-crud-list");
            // Children render in this order: edit card, add-button card, sticky search bar, list.
            // The add card, search bar and list all follow hideListPanel, so they hide together
            // while the edit panel is open.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<MudCard>(0);
                container.AddAttribute(1, "Elevation", 25);
                container.AddAttribute(2, "ChildContent", (RenderFragment)RenderEditPanel);
                container.CloseComponent();

                container.OpenComponent<MudCard>(3);
                container.AddAttribute(4, "Elevation", 0);
                container.AddAttribute(5, "ChildContent", (RenderFragment)RenderAddPanel);
                container.CloseComponent();

                container.OpenComponent<MudPaper>(6);
                container.AddAttribute(7, "Elevation", 25);
                container.AddAttribute(8, "Style", "margin-bottom:20px;");
                container.AddAttribute(9, "Class", "sticky");
                container.AddAttribute(10, "hidden", hideListPanel);
                container.AddAttribute(11, "ChildContent", (RenderFragment)RenderSearchBar);
                container.CloseComponent();

                container.OpenComponent<MudPaper>(12);
                container.AddAttribute(13, "Width", "300px");
                container.AddAttribute(14, "ChildContent", (RenderFragment)RenderMarkList);
                container.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderEditPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardContent>(0);
            // Visible only while hideEditPanel is false, that is, after Add or Edit and until Save
            // or cancel.
            builder.AddAttribute(1, "hidden", hideEditPanel);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudTextField<string>>(0);
                content.AddAttribute(1, "Label", "العلامة");
                content.AddAttribute(2, "Variant", Variant.Text);
                content.AddAttribute(3, "Margin", Margin.Normal);
                content.AddAttribute(4, "Value", mark.Title);
                // Writes each change straight into mark.Title, which is where Save reads the title
                // from.
                content.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mark.Title = value));
                content.CloseComponent();

                content.OpenComponent<MudButton>(6);
                content.AddAttribute(7, "Variant", Variant.Filled);
                content.AddAttribute(8, "Color", Color.Success);
                // Creating callbacks with this as receiver makes the component re-render after the
                // handler returns, which is how the flag changes in Save, Add, Edit and the cancel
                // lambda reach the screen.
                content.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                content.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(0, btnSaveTxt)));
                content.CloseComponent();

                content.OpenComponent<MudButton>(11);
                content.AddAttribute(12, "Variant", Variant.Filled);
                content.AddAttribute(13, "Color", Color.Secondary);
                // Cancel flips the panel flags and rereads the list, so text typed into mark.Title
                // is dropped.
                content.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    GetMarks();
                    hideEditPanel = true;
                    hideListPanel = false;
                    hideAddMarkBtn = false;
                }));
                content.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(0, "إلغاء")));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderAddPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCardContent>(0);
            builder.AddAttribute(1, "hidden", hideListPanel);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudButton>(0);
                content.AddAttribute(1, "StartIcon", Icons.Material.Filled.AddCircle);
                content.AddAttribute(2, "IconColor", Color.Success);
                content.AddAttribute(3, "aria-label", "add");
                content.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Add));
                content.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, "إضافة علامة")));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderSearchBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudToolBar>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(toolBar =>
            {
                toolBar.OpenComponent<MudTextField<string>>(0);
                toolBar.AddAttribute(1, "Placeholder", "ابحث عن علامة...");
                // Immediate makes ValueChanged fire on each keystroke, so the search setter
                // refilters as the user types; an empty value restores the full list.
                toolBar.AddAttribute(2, "Immediate", true);
                toolBar.AddAttribute(3, "Adornment", Adornment.End);
                toolBar.AddAttribute(4, "AdornmentIcon", Icons.Material.Filled.Search);
                toolBar.AddAttribute(5, "IconSize", Size.Medium);
                toolBar.AddAttribute(6, "Class", "mt-0");
                toolBar.AddAttribute(7, "Clearable", true);
                toolBar.AddAttribute(8, "Value", search);
                toolBar.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => search = value));
                toolBar.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderMarkList(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudList<string>>(0);
            builder.AddAttribute(1, "ReadOnly", false);
            builder.AddAttribute(2, "Class", "marks-crud-list");
            builder.AddAttribute(3, "hidden", hideListPanel);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(list =>
            {
                // searchResult is null until GetMarks first runs, so this loop relies on
                // OnInitializedAsync having loaded the list. For non-empty search text it is a
                // deferred Where that is evaluated again on every render.
                foreach (var item in searchResult)
                {
                    list.OpenComponent<MudListItem<string>>(0);
                    // The lambda captures this iteration's item, so each row's buttons act on
                    // their own MarkId.
                    list.AddAttribute(1, "ChildContent", (RenderFragment)(row => RenderMarkItem(row, item)));
                    list.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws one row: a bookmark icon, the title, then edit, delete and clear buttons that pass
        /// the row's MarkId to Edit, Delete and Clear.
        /// </summary>
        private void RenderMarkItem(RenderTreeBuilder builder, Mark item)
        {
            builder.OpenComponent<MudIcon>(0);
            builder.AddAttribute(1, "Icon", Icons.Material.Filled.Bookmark);
            builder.AddAttribute(2, "Class", "d-inline object-left");
            builder.AddAttribute(3, "Title", "علامة");
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "marks-list-title d-inline object-right");
            builder.AddContent(6, item.Title);
            builder.CloseElement();

            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "marks-list-date ");

            builder.OpenComponent<MudIconButton>(9);
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(item.MarkId)));
            builder.AddAttribute(11, "Color", Color.Primary);
            builder.AddAttribute(12, "Icon", Icons.Material.Filled.Edit);
            builder.AddAttribute(13, "Size", Size.Medium);
            builder.CloseComponent();

            builder.OpenComponent<MudIconButton>(14);
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(item.MarkId)));
            builder.AddAttribute(16, "Color", Color.Secondary);
            builder.AddAttribute(17, "Icon", Icons.Material.Filled.Delete);
            builder.AddAttribute(18, "Size", Size.Medium);
            builder.CloseComponent();

            builder.OpenComponent<MudIconButton>(19);
            // Clear keeps the mark and its title in the list and only changes its WordID.
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Clear(item.MarkId)));
            builder.AddAttribute(21, "Color", Color.Secondary);
            builder.AddAttribute(22, "Icon", Icons.Material.Filled.Close);
            builder.AddAttribute(23, "Size", Size.Medium);
            builder.CloseComponent();

            builder.CloseElement();
        }
        #endregion

        private void Submit() => MudDialog.Close(DialogResult.Ok(true));
        private void Cancel() => MudDialog.Cancel();
        /// <summary>
        /// Search field
        /// </summary>
        private string search
        {
            get => searchTxt;
            // Setting the text refilters the loaded list at once. For example, with titles "Alpha"
            // and "Beta", typing "al" leaves only "Alpha", since the match ignores case.
            set
            {
                searchTxt = value;
                searchResult = Filter(searchTxt, searchResultList);
            }
        }
        private IEnumerable<Mark> searchResult;
        private string searchTxt;
        private List<Mark> searchResultList;
        /// <summary>
        /// Null or empty text returns inputList itself, not a copy. Otherwise the case-insensitive
        /// Contains match is deferred and runs when the list renders, against whatever inputList
        /// holds at that point.
        /// </summary>
        private IEnumerable<Mark> Filter(string value, List<Mark> inputList)
        {
            if (string.IsNullOrEmpty(value))
                return inputList;
            return inputList.Where(x => x.Title.Contains(value, StringComparison.InvariantCultureIgnoreCase));
        }
        protected override async Task OnInitializedAsync()
        {
            // Runs synchronously, so the list is loaded before the first render enumerates
            // searchResult.
            GetMarks();
        }
        [Inject] ISnackbar snackBar { get; set; }
        /// <summary>
        /// marks and searchResultList point at the same list instance. searchResult is filtered
        /// again with the search text, so the view still matches the search field after a reload.
        /// </summary>
        private IEnumerable<Mark> GetMarks()
        {
            // Every add, rename, delete or clear ends by calling this method, so the displayed
            // list and filter follow what the manager returns.
            searchResultList = MarksManager.GetMarks();
            searchResult = Filter(searchTxt, searchResultList);
            marks = searchResultList;
            return marks;
        }
        private bool Search(Mark mark)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (mark.Title.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }
        private void Save()
        {
            // A blank or whitespace title stops here with a two-second error snackbar and leaves
            // the edit panel open so the title can be corrected.
            if (string.IsNullOrWhiteSpace(mark.Title))
            {
                snackBar.Add("عنوان العلامة فارغ.", Severity.Error, config =>
                {
                    config.VisibleStateDuration = 2000;
                });
                return;
            }
            // A MarkId of 0 takes the add path and sends only the title; any other id goes to
            // UpdateTitle with both the id and the new title.
            if (mark.MarkId == 0)
            {
                MarkDTO markDTO = new()
                {
                    Title = mark.Title
                };
                MarksManager.Add(markDTO, AppState.Mushaf.MushafId);
            }
            else
            {
                MarkDTO markDTO = new()
                {
                    Title = mark.Title,
                    MarkId = mark.MarkId
                };
                MarksManager.UpdateTitle(markDTO, AppState.Mushaf.MushafId);
            }
            // Replacing mark detaches the edit field from the entry that was just saved, before
            // the panel closes.
            mark = new Mark();
            // Tells other listeners that the mark list changed; Delete and Clear raise the same
            // event after their writes.
            UIEventsHandler.OnEventRaised(UIEventsSenderType.SaveMarkListItem, null, UIEventType.Click, null);
            snackBar.Add("تم حفظ التغييرات.", Severity.Success, config =>
            {
                config.VisibleStateDuration = 2000;
            });
            // Reloads the list first, then switches the flags back to list mode so the refreshed
            // list is what appears.
            GetMarks();
            hideEditPanel = true;
            hideListPanel = false;
            hideAddMarkBtn = true;
        }
        private void Edit(int id)
        {
            btnSaveTxt = "حفظ العلامة";
            hideEditPanel = false;
            hideListPanel = true;
            hideAddMarkBtn = true;
            // Takes the mark from the list of the last GetMarks call, so the edit field opens with
            // that mark's current title.
            mark = marks.FirstOrDefault(c => c.MarkId == id);
        }
        private void Add()
        {
            btnSaveTxt = "إضافة علامة";
            hideEditPanel = false;
            hideListPanel = true;
            hideAddMarkBtn = true;
            // Starts from a fresh Mark, so Save follows its add path unless an id has been set.
            mark = new Mark();
        }

        private void Delete(int id)
        {
            // Reads a fresh list from the manager into a local that shadows the field, so the
            // count check sees the stored state and not the last loaded list.
            List<Mark> marks = MarksManager.GetMarks();

            // At least one mark must remain. With a single stored mark the count is 1, so the
            // delete is refused with an error snackbar and nothing is written.
            if (marks.Count() <= 1)
            {
                snackBar.Add("لا يمكن حذف كل العلامات.", Severity.Error, config =>
                {
                    config.VisibleStateDuration = 2000;
                });
                return;
            }

            // The deleted mark's title is kept in markDelete for the success message shown after
            // the delete.
            var markDelete = marks.Where(z => z.MarkId == id).FirstOrDefault();
            MarkDTO markDTO = new()
            {
                MarkId = markDelete.MarkId
            };
            MarksManager.Delete(markDTO, AppState.Mushaf.MushafId);
            UIEventsHandler.OnEventRaised(UIEventsSenderType.SaveMarkListItem, null, UIEventType.Click, null);
            snackBar.Add("تم حذف العلامة: " + markDelete.Title + ".", Severity.Success, config =>
            {
                config.VisibleStateDuration = 2000;
            });
            GetMarks();
        }

        private void Clear(int id)
        {
            // Like Delete, this works from a fresh list from the manager, not the field.
            List<Mark> marks = MarksManager.GetMarks();

            var markToClear = marks.Where(z => z.MarkId == id).FirstOrDefault();
            // Sends the existing id and title with WordID set to 0 through Update, so the mark
            // stays in the list under the same title.
            MarkDTO markDTO = new()
            {
                MarkId = markToClear.MarkId,
                Title = markToClear.Title,
                WordID= 0
            };
            MarksManager.Update(markDTO, AppState.Mushaf.MushafId);
            UIEventsHandler.OnEventRaised(UIEventsSenderType.SaveMarkListItem, null, UIEventType.Click, null);
            snackBar.Add("تم محو العلامة: " + markToClear.Title + ".", Severity.Success, config =>
            {
                config.VisibleStateDuration = 2000;
            });
            // Reloads so the list reflects the updated mark under the current search text.
            GetMarks();
        }
    }
}
