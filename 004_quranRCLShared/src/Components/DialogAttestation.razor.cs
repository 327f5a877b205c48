/*
 * Shows an image inside a MudDialog. An outer flat paper of fixed 90vh height scrolls its
 * contents, and an inner raised, tinted paper holds the image at full width.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace quranRCL.Components
{
    public class DialogAttestation : ComponentBase
    {
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "style", "max-width: 1024px;");
            // Each nested RenderFragment builds its own frame list. The sequence numbers keep
            // rising across them so each stays unique in source.
            builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudPaper>(3);
                content.AddComponentParameter(4, "Class", "pa-0 ma-0");
                content.AddComponentParameter(5, "Elevation", 0);
                content.AddComponentParameter(6, "Style", "overflow-y: auto;");
                // With a fixed 90vh height and overflow-y auto, a tall image scrolls inside the
                // paper instead of stretching the dialog past the viewport.
                content.AddComponentParameter(7, "Height", "90vh");
                content.AddComponentParameter(8, "ChildContent", (RenderFragment)(outer =>
                {
                    outer.OpenComponent<MudPaper>(9);
                    outer.AddComponentParameter(10, "Class", "pa-2 ma-2");
                    outer.AddComponentParameter(11, "Elevation", 4);
                    outer.AddComponentParameter(12, "style", "background-color: #f5deb37d;");
                    outer.AddComponentParameter(13, "ChildContent", (RenderFragment)(inner =>
                    {
                        // At width 100% the image fills the inner paper, and its height follows
                        // the image's own aspect ratio.
                        inner.AddMarkupContent(14, "<img src=\"_content/quranRCL/ressources/images/attestation-800.png\" width=\"100%\">");
                    }));
                    outer.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
