/*
 * Renders a clickable block holding an image and a text label, and forwards any click on it to the
 * parent's onclick callback. DisplayMode picks which parts show by setting inline styles that hide
 * the image, the text or neither. It is read in OnInitializedAsync, before the first render uses
 * the two style fields.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace quranRCL.Shared
{
    public class ButtonMenu:ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The click handler sits on the outer div, so a click on either the image or the text
            // reaches OnClick.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "menuItem");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.OpenElement(3, "img");
            builder.AddAttribute(4, "class", ImageClass);
            builder.AddAttribute(5, "src", ImagePath);
            // ImageStyle and TextStyle start empty and are filled by the DisplayMode switch.
            builder.AddAttribute(6, "style", ImageStyle);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n    ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", TextClass);
            builder.AddAttribute(10, "style", TextStyle);
            builder.AddContent(11, TextButton);
            builder.CloseElement();
            builder.CloseElement();
        }
        [Parameter]
        public string TextButton { get; set; }
        [Parameter]
        public string TextClass { get; set; }
        [Parameter]
        public string ImagePath { get; set; }
        [Parameter]
        public string ImageClass { get; set; }
        [Parameter]
        public int DisplayMode { get; set; }
        [Parameter]
        public EventCallback<MouseEventArgs> onclick { get; set; }
        string ImageStyle = "";
        string TextStyle = "";
        /// <summary>
        /// Relays the browser event unchanged to the parent's callback, so the parent receives the
        /// same MouseEventArgs.
        /// </summary>
        private void OnClick(MouseEventArgs args)
        {
            onclick.InvokeAsync(args);
        }
        protected override async Task OnInitializedAsync()
        {
            // Example: 0 hides the image and shows only the text, 1 hides the text and shows only
            // the image, and 2 shows both. Any other value matches no case, leaves both styles
            // empty and looks like 2. The switch runs at initialization, not on later parameter
            // updates.
            switch (DisplayMode)
            {
                case 0:
                    ImageStyle = "display: none !important;"; TextStyle = "";
                    break;
                case 1:
                    ImageStyle = ""; TextStyle = "display: none !important;";
                    break;
                case 2:
                    ImageStyle = ""; TextStyle = "";
                    break;
            }
        }
    }
}
