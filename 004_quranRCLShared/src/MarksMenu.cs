/*
 * Renders one image button whose icon and click target depend on the Action parameter. With go it
 * shows the go-to-mark icon; with any other value it shows the save-mark icon. Either click opens
 * MarksMenuListDialog through the injected dialog service and passes the same action on as the
 * dialog's Action parameter, so the dialog decides what is listed or saved.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using quranRCL.Components;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared
{
    public class MarksMenu : ComponentBase
    {
        [Parameter]
        public MarksBtnAction Action { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Only go takes this branch; every other enum value falls through to the save button
            // below.
            if (Action == MarksBtnAction.go)
            {
                builder.OpenComponent<ButtonMenu>(0);
                builder.AddComponentParameter(1, "DisplayMode", 1);
                builder.AddComponentParameter(2, "ImagePath", "_content/quranRCL/ressources/images/menu/mark_go.svg");
                builder.AddComponentParameter(3, "ImageClass", "img-button-menu");
                builder.AddComponentParameter(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenMarksMenuListDialog(MarksBtnAction.go)));
                builder.CloseComponent();
                return;
            }

            // Sequence numbers 5 to 9 differ from the go branch's 0 to 4, so the renderer treats a
            // change of Action as a different button frame instead of patching one button into the
            // other.
            builder.OpenComponent<ButtonMenu>(5);
            builder.AddComponentParameter(6, "DisplayMode", 1);
            builder.AddComponentParameter(7, "ImagePath", "_content/quranRCL/ressources/images/menu/save_mark.svg");
            builder.AddComponentParameter(8, "ImageClass", "img-button-menu");
            builder.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenMarksMenuListDialog(MarksBtnAction.save)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a dialog that closes on Escape or through its close button; the title is left
        /// blank and only the action is forwarded as a parameter.
        /// </summary>
        private void OpenMarksMenuListDialog(MarksBtnAction marksBtnAction)
        {
            var options = new DialogOptions
            {
                CloseOnEscapeKey = true,
                CloseButton = true
            };

            var parameters = new DialogParameters
            {
                { "Action", marksBtnAction},
            };

            DialogService.Show<MarksMenuListDialog>("", parameters, options);

        }


        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }



    }
}
