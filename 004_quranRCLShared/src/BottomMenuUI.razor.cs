/*
 * Renders the reader's bottom toolbar: a bottomMenu div holding a row of ButtonMenu icons and two
 * MarksMenu components. Each ButtonMenu click is turned into one ButtonMenuEventArgs and sent
 * through the single OnEventFired callback. The args carry an action string such as
 * "menu_search.click" and the original mouse event, so the parent tells the buttons apart by that
 * string. The NightMode parameter only decides which icon the night-mode button shows. No state is
 * kept between renders, so every render rebuilds the buttons from the current parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using quranRCL.Shared.Models;
using quranRCL.Shared.Enum;
using Microsoft.Extensions.Logging;
using quranRCL.Components;
using Microsoft.JSInterop;

namespace quranRCL.Shared
{
    public class BottomMenuUI : ComponentBase
    {

        /// <summary>
        /// Single outlet for every ButtonMenu in the bar. Handlers should switch on
        /// ButtonMenuEventArgs.action, whose values all follow the pattern
        /// "menu_&lt;name&gt;.click", rather than on which button raised it.
        /// </summary>
        [Parameter]
        public EventCallback<ButtonMenuEventArgs> OnEventFired { get; set; }


        /// <summary>
        /// Read only by getNightModePath while rendering. A parent that changes it gets the other
        /// icon on the re-render that follows the parameter update.
        /// </summary>
        [Parameter]
        public bool NightMode { get; set; }

        [CascadingParameter]
        private AppState AppState { get; set; }

        /// <summary>
        /// Maps the flag to an icon path. When NightMode is false the button shows night_mode.svg,
        /// and when it is true it shows day_mode.svg.
        /// </summary>
        private string getNightModePath()
        {
            if (NightMode == false)
                return "_content/quranRCL/ressources/images/menu/night_mode.svg";
            else
                return "_content/quranRCL/ressources/images/menu/day_mode.svg";
        }

        /// <summary>
        /// The sequence numbers run as hard-coded literals from 0 to 72 in source order, and
        /// Blazor's diff uses them to match frames between renders. Keep each one unique and
        /// literal, and never compute it at runtime. A new button needs its own numbers placed in
        /// the run.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "bottomMenu");

            builder.OpenComponent<ButtonMenu>(2);
            // The lambda wraps the click in new event args carrying the action name and the
            // MouseEventArgs. With this as the receiver, ComponentBase re-renders the bar after
            // the handler's task completes.
            builder.AddComponentParameter(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_help.click", args = e })));
            // The same DisplayMode value, ImageClass and builder pattern repeat for every
            // ButtonMenu. Only the sequence numbers, action string and image path differ between
            // them.
            builder.AddComponentParameter(4, "DisplayMode", 1);
            builder.AddComponentParameter(5, "ImagePath", "_content/quranRCL/ressources/images/menu/help.svg");
            builder.AddComponentParameter(6, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\n");

            builder.OpenComponent<ButtonMenu>(8);
            builder.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_font_increase.click", args = e })));
            builder.AddComponentParameter(10, "DisplayMode", 1);
            builder.AddComponentParameter(11, "ImagePath", "_content/quranRCL/ressources/images/menu/font_increase.svg");
            builder.AddComponentParameter(12, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\n");

            builder.OpenComponent<ButtonMenu>(14);
            builder.AddComponentParameter(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_font_decrease.click", args = e })));
            builder.AddComponentParameter(16, "DisplayMode", 1);
            builder.AddComponentParameter(17, "ImagePath", "_content/quranRCL/ressources/images/menu/font_decrease.svg");
            builder.AddComponentParameter(18, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\n");

            builder.OpenComponent<ButtonMenu>(20);
            builder.AddComponentParameter(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_search.click", args = e })));
            builder.AddComponentParameter(22, "DisplayMode", 1);
            builder.AddComponentParameter(23, "ImagePath", "_content/quranRCL/ressources/images/menu/search.svg");
            builder.AddComponentParameter(24, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(25, "\n");

            builder.OpenComponent<ButtonMenu>(26);
            builder.AddComponentParameter(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_audio.click", args = e })));
            builder.AddComponentParameter(28, "DisplayMode", 1);
            builder.AddComponentParameter(29, "ImagePath", "_content/quranRCL/ressources/images/menu/play_menu.svg");
            builder.AddComponentParameter(30, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(31, "\n");

            // MarksMenu gets only its Action value, go here and save in the next block, and no
            // callback. Its clicks are therefore not reported through OnEventFired.
            builder.OpenComponent<MarksMenu>(32);
            builder.AddComponentParameter(33, "Action", MarksBtnAction.go);
            builder.CloseComponent();
            builder.AddMarkupContent(34, "\n");

            builder.OpenComponent<MarksMenu>(35);
            builder.AddComponentParameter(36, "Action", MarksBtnAction.save);
            builder.CloseComponent();
            builder.AddMarkupContent(37, "\n");

            builder.OpenComponent<ButtonMenu>(38);
            builder.AddComponentParameter(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_sowar_list.click", args = e })));
            builder.AddComponentParameter(40, "DisplayMode", 1);
            builder.AddComponentParameter(41, "ImagePath", "_content/quranRCL/ressources/images/menu/sowar_list.svg");
            builder.AddComponentParameter(42, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(43, "\n");

            builder.OpenComponent<ButtonMenu>(44);
            builder.AddComponentParameter(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_ahzab_list.click", args = e })));
            builder.AddComponentParameter(46, "DisplayMode", 1);
            builder.AddComponentParameter(47, "ImagePath", "_content/quranRCL/ressources/images/menu/ahzab_list.svg");
            builder.AddComponentParameter(48, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(49, "\n");

            builder.OpenComponent<ButtonMenu>(50);
            builder.AddComponentParameter(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_pages_list.click", args = e })));
            builder.AddComponentParameter(52, "DisplayMode", 1);
            builder.AddComponentParameter(53, "ImagePath", "_content/quranRCL/ressources/images/menu/pages_list.svg");
            builder.AddComponentParameter(54, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(55, "\n");

            builder.OpenComponent<ButtonMenu>(56);
            builder.AddComponentParameter(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_night_mode.click", args = e })));
            builder.AddComponentParameter(58, "DisplayMode", 1);
            // Unlike the fixed paths of the other buttons, this path is evaluated on each render,
            // so it tracks the current NightMode value.
            builder.AddComponentParameter(59, "ImagePath", getNightModePath());
            builder.AddComponentParameter(60, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            builder.AddMarkupContent(61, "\n");

            builder.OpenComponent<ButtonMenu>(62);
            builder.AddComponentParameter(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_bg_color_settings.click", args = e })));
            builder.AddComponentParameter(64, "DisplayMode", 1);
            builder.AddComponentParameter(65, "ImagePath", "_content/quranRCL/ressources/images/menu/bg_settings.svg");
            builder.AddComponentParameter(66, "ImageClass", "img-button-menu");
            builder.CloseComponent();
            // A double newline is emitted here, unlike the single newline between the other items,
            // adding whitespace before the last button.
            builder.AddMarkupContent(67, "\n\n");

            builder.OpenComponent<ButtonMenu>(68);
            builder.AddComponentParameter(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnEventFired.InvokeAsync(new ButtonMenuEventArgs { action = "menu_reading_autoscroll.click", args = e })));
            builder.AddComponentParameter(70, "DisplayMode", 1);
            builder.AddComponentParameter(71, "ImagePath", "_content/quranRCL/ressources/images/menu/reading_speed.svg");
            builder.AddComponentParameter(72, "ImageClass", "img-button-menu");
            builder.CloseComponent();

            // Closes the bottomMenu div opened first; opens and closes must stay balanced or the
            // render tree is malformed.
            builder.CloseElement();
        }
    }
}
