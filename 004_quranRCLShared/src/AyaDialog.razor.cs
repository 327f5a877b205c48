/*
 * Shows a dialog with a sura's title and verse count and lets the user pick a verse number, then
 * announces that choice to the rest of the UI. The render tree is built by hand: a numeric input
 * bounded by the verse count reports each entry into the ayaNum field, which starts at 1.
 * Confirming packs that number with the sura number into a DTO, raises a GoToAya event through the
 * injected events handler and closes the dialog. Cancelling closes the dialog without raising any
 * event.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;


namespace quranRCL.Shared
{
    public class AyaDialog : ComponentBase
    {
        #region Input parameters

        /// <summary>
        /// Supplied by the hosting dialog; Submit and Cancel use it to close the dialog.
        /// </summary>
        [CascadingParameter]
        IMudDialogInstance MudDialog { get; set; } = default!;

        [Parameter]
        public int ayatCount {  get; set; }

        [Parameter]
        public int suraNum { get; set; }

        [Parameter]
        public string suraTitle { get; set; }   

        #endregion

        #region Data section
        /// <summary>
        /// Starts at 1 to match the input's DefaultValue, so confirming without typing goes to
        /// verse 1.
        /// </summary>
        private int ayaNum = 1;

        #endregion

        #region Injections


        [Inject]
        private IUIEventsHandler UIEventsHandler { get; set; } = default!;


        #endregion

        #region Layout

        /// <summary>
        /// The sequence numbers are literal constants so the renderer can match frames between
        /// renders; when editing, keep each one unique and in increasing order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudText>(2);
                content.AddComponentParameter(3, "Align", Align.Right);
                content.AddAttribute(4, "ChildContent", (RenderFragment)(title =>
                {
                    title.AddContent(5, suraTitle);
                }));
                content.CloseComponent();
                content.AddMarkupContent(6, "\n        ");

                content.OpenComponent<MudText>(7);
                content.AddComponentParameter(8, "Align", Align.Right);
                content.AddComponentParameter(9, "Color", Color.Primary);
                content.AddComponentParameter(10, "Typo", Typo.body2);
                content.AddComponentParameter(11, "Class", "mb-4");
                content.AddAttribute(12, "ChildContent", (RenderFragment)(count =>
                {
                    count.AddMarkupContent(13, "عدد آياتها ");
                    count.AddContent(14, ayatCount);
                }));
                content.CloseComponent();
                content.AddMarkupContent(15, "\n        ");

                content.OpenComponent<IntegerTextInput>(16);
                // The input reports its value through this callback, and it is the only place that
                // updates ayaNum.
                content.AddComponentParameter(17, "BindingValueChanged", EventCallback.Factory.Create<int>(this, setAyaNum));
                content.AddComponentParameter(18, "DefaultValue", 1);
                content.AddComponentParameter(19, "ValMini", 1);
                // The input's range runs from 1 to the sura's verse count; for a sura of 7 verses
                // it accepts 1 through 7.
                content.AddComponentParameter(20, "ValMaxi", ayatCount);
                content.AddComponentParameter(21, "Label", "أدخل رقم الآية");
                content.CloseComponent();
            }));
            builder.AddAttribute(22, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(23);
                actions.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(25, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddMarkupContent(26, "إلغاء");
                }));
                actions.CloseComponent();
                actions.AddMarkupContent(27, "\n        ");

                actions.OpenComponent<MudButton>(28);
                actions.AddComponentParameter(29, "Color", Color.Primary);
                // Only this button raises a navigation event; the other one just cancels.
                actions.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                actions.AddAttribute(31, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddMarkupContent(32, "انتقل إلى الآية ");
                }));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion

        #region methodes

        private void setAyaNum(int ayanumber)
        {
            ayaNum = ayanumber;
        }

        private void Submit()
        {
            // AyaId is set to 0, so only the sura and verse numbers identify the target.
            IAyaDTO aya = new AyaDTO { AyaId = 0, AyaNum = ayaNum, SuraNum = suraNum };
            // The event is raised before the dialog closes, so listeners get it while the dialog
            // is still open.
            UIEventsHandler.OnEventRaised(UIEventsSenderType.GoToAya, aya, UIEventType.Click, null);
            MudDialog.Close(DialogResult.Ok(true));
        }

        /// <summary>
        /// Cancelling returns a cancelled result and raises no event.
        /// </summary>
        void Cancel() => MudDialog.Cancel();

        #endregion
    }
}
