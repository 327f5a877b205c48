using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace quranRCL.Shared
{
    public class LoadingScreen : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private bool isLoaded = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Once loaded, only the child content renders and the image markup is dropped.
            if (isLoaded)
            {
                builder.AddContent(0, ChildContent);
                return;
            }
            // The _content/quranRCL prefix is where this class library's static files are served.
            builder.AddMarkupContent(1, "<div id=\"slider\"><img src=\"_content/quranRCL/ressources/images/quranbg.png\" class=\"imgFirstPage\"></div>");
        }

        /// <summary>
        /// Yields first, so the image shows on the first render and the content on the next.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await Task.Yield();
            isLoaded = true;
        }
    }
}
