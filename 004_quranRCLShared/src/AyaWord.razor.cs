/*
 * Renders one word as a div whose CSS classes come from its parameters and whose text is the word.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace quranRCL.Shared
{
    public class AyaWord : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // With IsLast "last" and SelectedWord true, the class becomes "word aya last True";
            // false gives "False", since bool.ToString capitalizes.
            builder.AddAttribute(1, "class", "word aya " + IsLast + " " + SelectedWord.ToString());
            builder.AddContent(2, WordContent);
            builder.CloseElement();
        }

        [Parameter]
        public string IsLast { get; set; }
        [Parameter]
        public string WordContent { get; set; }
        [Parameter]
        public bool SelectedWord { get; set; }
    }
}
