/*
 * Renders a toolbar of seven fixed colour dots and reports which colour was clicked. Each dot's
 * background and the colour in its event come from the same private field, so the swatch shown and
 * the value sent always match. Clicks are raised through OnEventFired as ColorPickerMenuEventArgs
 * with the hex string and the mouse event. The parent applies the colour; this component keeps no
 * selection.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using quranRCL.Shared.Models;

namespace quranRCL.Shared
{
    public class ColorPickerMenu : ComponentBase
    {

        /// <summary>
        /// Receives the chosen colour as a "#rrggbb" string along with the MouseEventArgs of the
        /// click.
        /// </summary>
        [Parameter]
        public EventCallback<ColorPickerMenuEventArgs> OnEventFired { get; set; }


        /// <summary>
        /// The seven hex colours, shown in field order from left to right. The first four are light
        /// tints and the last three are near-black. Editing a value changes both the dot's look and
        /// the colour reported on its next render.
        /// </summary>
        string bgcolor1 = "#f6c7af";
        string bgcolor2 = "#f3f3da";
        string bgcolor3 = "#d5e5ef";
        string bgcolor4 = "#d9f6d8";
        string bgcolor5 = "#00020f";
        string bgcolor6 = "#00080f";
        string bgcolor7 = "#100300";



        [Inject]
        private IJSRuntime JS { get; set; }

        /// <summary>
        /// Builds one outer div of dots, each taking five sequence numbers (div, class, onclick,
        /// style, whitespace). The whitespace slot is absent after the seventh dot.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mud-picker-color-controls colorsCustomToolBar");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mud-picker-color-dot colorPickerMenu");
            // The lambda reads bgcolor1 when the click happens, not when the tree was built. With
            // this as the receiver, the component re-renders after the handler completes.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor1, args = e })));
            // The style is built by concatenation; for bgcolor1 it yields
            // "background-color:#f6c7af;".
            builder.AddAttribute(5, "style", "background-color:" + bgcolor1 + ";");
            builder.CloseElement();
            builder.AddMarkupContent(6, "\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mud-picker-color-dot colorPickerMenu");
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor2, args = e })));
            builder.AddAttribute(10, "style", "background-color:" + bgcolor2 + ";");
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n    ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "mud-picker-color-dot colorPickerMenu");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor3, args = e })));
            builder.AddAttribute(15, "style", "background-color:" + bgcolor3 + ";");
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n    ");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "mud-picker-color-dot colorPickerMenu");
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor4, args = e })));
            builder.AddAttribute(20, "style", "background-color:" + bgcolor4 + ";");
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n    ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "mud-picker-color-dot colorPickerMenu");
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor5, args = e })));
            builder.AddAttribute(25, "style", "background-color:" + bgcolor5 + ";");
            builder.CloseElement();
            builder.AddMarkupContent(26, "\n    ");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "mud-picker-color-dot colorPickerMenu");
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor6, args = e })));
            builder.AddAttribute(30, "style", "background-color:" + bgcolor6 + ";");
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n    ");

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "mud-picker-color-dot colorPickerMenu");
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ColorPickerMenuEventArgs { color = bgcolor7, args = e })));
            builder.AddAttribute(35, "style", "background-color:" + bgcolor7 + ";");
            builder.CloseElement();

            // Closes the colorsCustomToolBar div that wraps all seven dots.
            builder.CloseElement();
        }
    }
}
