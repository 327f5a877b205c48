/*
 * Builds a MudBlazor page layout in code. It has an app bar whose menu button flips a private open
 * flag, and a persistent drawer that shows the MushafDescription parameter above three navigation
 * links. Each render passes the open flag to the drawer's Open parameter. The drawer's OpenChanged
 * callback writes back into the same flag, so the button and the drawer both change one shared
 * piece of state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace quranRCL.Shared
{
    public class MainMenuUI : ComponentBase
    {
        [Parameter] public string MushafName { get; set; }
        [Parameter] public string MushafDescription { get; set; }

        /// <summary>
        /// Runs from the app bar button's OnClick. Because that callback is created with this
        /// component as receiver, Blazor re-renders afterwards, and the new value reaches the
        /// drawer's Open parameter.
        /// </summary>
        private void ToggleDrawer()
        {
            open = !open;
        }

        MudBlazor.Breakpoint breakpoint = MudBlazor.Breakpoint.Lg;
        /// <summary>
        /// Starts false, so the drawer is closed on first render until the button or the drawer
        /// sets it.
        /// </summary>
        bool open;
        /// <summary>
        /// Never assigned in this class, so PreserveOpenState always receives false.
        /// </summary>
        bool preserveOpenState;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each integer is the frame's fixed sequence number. Blazor's diffing matches frames
            // by these, so they stay constant per source position and increase through the nested
            // fragments (0 to 38).
            builder.OpenComponent<MudLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<MudAppBar>(2);
                layout.AddComponentParameter(3, "Class", "topNavBarr ");
                layout.AddComponentParameter(4, "Dense", true);
                layout.AddComponentParameter(5, "Elevation", 12);
                layout.AddAttribute(6, "ChildContent", (RenderFragment)(appBar =>
                {
                    appBar.OpenComponent<MudIconButton>(7);
                    appBar.AddComponentParameter(8, "Icon", Icons.Material.Filled.Menu);
                    appBar.AddComponentParameter(9, "Color", Color.Inherit);
                    appBar.AddComponentParameter(10, "Edge", Edge.Start);
                    // With this as receiver, a click re-renders MainMenuUI rather than only the
                    // app bar.
                    appBar.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleDrawer));
                    appBar.CloseComponent();
                    appBar.OpenComponent<MudSpacer>(12);
                    appBar.CloseComponent();
                }));
                layout.CloseComponent();

                layout.OpenComponent<MudDrawer>(13);
                layout.AddComponentParameter(14, "Breakpoint", breakpoint);
                layout.AddComponentParameter(15, "Elevation", 1);
                layout.AddComponentParameter(16, "Variant", DrawerVariant.Persistent);
                layout.AddComponentParameter(17, "PreserveOpenState", preserveOpenState);
                layout.AddComponentParameter(18, "Open", open);
                // Keeps open in sync when the drawer changes its own state, so the next render
                // does not push a stale value back into Open.
                layout.AddComponentParameter(19, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => open = value));
                layout.AddAttribute(20, "ChildContent", (RenderFragment)(drawer =>
                {
                    drawer.OpenComponent<MudDrawerHeader>(21);
                    drawer.CloseComponent();
                    drawer.OpenComponent<MudContainer>(22);
                    drawer.AddComponentParameter(23, "Class", "mt-6");
                    // This fragment runs whenever the container renders, so it reads
                    // MushafDescription as it is at that time.
                    drawer.AddAttribute(24, "ChildContent", (RenderFragment)(container =>
                    {
                        container.OpenElement(25, "p");
                        container.AddAttribute(26, "class", "app-title-sub");
                        // A null description renders no text, leaving an empty paragraph.
                        container.AddContent(27, MushafDescription);
                        container.CloseElement();

                        container.OpenComponent<MudNavMenu>(28);
                        container.AddAttribute(29, "ChildContent", (RenderFragment)(menu =>
                        {
                            // The three links carry only fixed text.
                            menu.OpenComponent<MudNavLink>(30);
                            menu.AddAttribute(31, "ChildContent", (RenderFragment)(link => link.AddContent(32, "Store")));
                            menu.CloseComponent();
                            menu.OpenComponent<MudNavLink>(33);
                            menu.AddAttribute(34, "ChildContent", (RenderFragment)(link => link.AddContent(35, "Library")));
                            menu.CloseComponent();
                            menu.OpenComponent<MudNavLink>(36);
                            menu.AddAttribute(37, "ChildContent", (RenderFragment)(link => link.AddContent(38, "Community")));
                            menu.CloseComponent();
                        }));
                        container.CloseComponent();
                    }));
                    drawer.CloseComponent();
                }));
                layout.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
