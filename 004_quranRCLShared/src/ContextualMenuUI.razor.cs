/*
 * Renders the contextual menu: a ContextualAudioMenu with no parameters next to an icon button. A
 * click on that button only calls the page's BL_initSelectors JavaScript function through
 * IJSRuntime. No C# state changes here.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using quranRCL.Shared.AudioPlayer;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared
{
    public class ContextualMenuUI : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; }

        /// <summary>
        /// Raw SVG path markup passed as the button's Icon string; MudBlazor draws such strings as
        /// the SVG's inner content.
        /// </summary>
        private const string SelectorsIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M23 15h-2v2h2v-2zm0-4h-2v2h2v-2zm0 8h-2v2c1 0 2-1 2-2zM15 3h-2v2h2V3zm8 4h-2v2h2V7zm-2-4v2h2c0-1-1-2-2-2zM3 21h8v-6H1v4c0 1.1.9 2 2 2zM3 7H1v2h2V7zm12 12h-2v2h2v-2zm4-16h-2v2h2V3zm0 16h-2v2h2v-2zM3 3C2 3 1 4 1 5h2V3zm0 8H1v2h2v-2zm8-8H9v2h2V3zM7 3H5v2h2V3z\"/>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "contextualMenu");

            builder.OpenComponent<ContextualAudioMenu>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n    ");

            builder.OpenComponent<MudIconButton>(4);
            builder.AddComponentParameter(5, "id", "toggleSelectors");
            builder.AddComponentParameter(6, "Icon", SelectorsIcon);
            builder.AddComponentParameter(7, "Class", "toggleSelectors contextualMenuItem");
            builder.AddComponentParameter(8, "Size", Size.Large);
            // The async handler is awaited by the event system. With this as the receiver, the
            // component re-renders once the interop call returns.
            builder.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                // The name is resolved on the browser's global scope. If no such function exists,
                // the awaited call throws a JSException.
                await JS.InvokeVoidAsync("BL_initSelectors");
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }





}
