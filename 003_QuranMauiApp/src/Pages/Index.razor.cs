/*
 * Serves the routes "/", "/{n}/" and "/{n}/{w}" and renders QuranApp inside AppState. The page and
 * word numbers from the address are passed straight to QuranApp. AppState receives mushaf 1 and
 * IsWebApp false.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Quran.Application.Shared.Common.Interfaces;
using quranRCL.Shared;

namespace QuranMauiApp.Pages
{
    /// <summary>
    /// Index.
    /// </summary>
    [Route("/")]
    [Route("/{PageNumInput:int}/")]
    [Route("/{PageNumInput:int}/{WordIdInput:int}")]
    public class Index : ComponentBase
    {
        /// <summary>
        /// Bound from the first route segment. On "/" no segment supplies it.
        /// </summary>
        [Parameter]
        public int PageNumInput { get; set; }

        [Parameter]
        public int WordIdInput { get; set; }

        [Inject]
        private IQuranDALService QuranDALService { get; set; }

        /// <summary>
        /// Fixed at 1 and passed to AppState on every render.
        /// </summary>
        int mushafId = 1;

        /// <summary>
        /// QuranApp is AppState's ChildContent, so it renders only where AppState places its child
        /// content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderFragment content = contentBuilder =>
            {
                contentBuilder.OpenComponent<QuranApp>(4);
                contentBuilder.AddComponentParameter(5, "PageNumInput", PageNumInput);
                contentBuilder.AddComponentParameter(6, "WordIdInput", WordIdInput);
                contentBuilder.CloseComponent();
            };

            builder.OpenComponent<AppState>(0);
            builder.AddComponentParameter(1, "MushafId", mushafId);
            builder.AddComponentParameter(2, "IsWebApp", false);
            builder.AddAttribute(3, "ChildContent", content);
            builder.CloseComponent();
        }
    }
}
