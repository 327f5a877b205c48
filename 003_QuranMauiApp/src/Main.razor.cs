/*
 * Builds the app's root UI in code: a LoadingScreen whose child content is the Blazor Router,
 * which scans this assembly for routable components. A matched route renders through RouteView
 * with MainLayout as the default layout, and FocusOnNavigate then moves focus to the first h1. An
 * unmatched address renders an alert paragraph inside MainLayout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using quranRCL.Shared;
using QuranMauiApp.Shared;

namespace QuranMauiApp
{
    public class Main : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers stay fixed from render to render because the renderer matches
            // frames by them when diffing. Give any added frame its own constant number rather
            // than a computed one.
            RenderFragment<RouteData> found = routeData => foundBuilder =>
            {
                foundBuilder.OpenComponent<RouteView>(5);
                foundBuilder.AddComponentParameter(6, "RouteData", routeData);
                foundBuilder.AddComponentParameter(7, "DefaultLayout", typeof(MainLayout));
                foundBuilder.CloseComponent();
                foundBuilder.OpenComponent<FocusOnNavigate>(9);
                foundBuilder.AddComponentParameter(10, "RouteData", routeData);
                foundBuilder.AddComponentParameter(11, "Selector", "h1");
                foundBuilder.CloseComponent();
            };

            // Fills the Router's NotFound slot, so it renders only when no component in the
            // assembly matches the address.
            RenderFragment notFound = notFoundBuilder =>
            {
                RenderFragment message = messageBuilder =>
                {
                    messageBuilder.AddMarkupContent(16, "<p role=\"alert\">Sorry, there's nothing at this address.</p>");
                };
                notFoundBuilder.OpenComponent<LayoutView>(13);
                notFoundBuilder.AddComponentParameter(14, "Layout", typeof(MainLayout));
                notFoundBuilder.AddAttribute(15, "ChildContent", message);
                notFoundBuilder.CloseComponent();
            };

            RenderFragment router = routerBuilder =>
            {
                routerBuilder.OpenComponent<Router>(2);
                routerBuilder.AddComponentParameter(3, "AppAssembly", typeof(Main).Assembly);
                routerBuilder.AddAttribute(4, "Found", found);
                routerBuilder.AddAttribute(12, "NotFound", notFound);
                routerBuilder.CloseComponent();
            };

            // The router is passed as ChildContent, so routing output appears only where and when
            // LoadingScreen renders its child content.
            builder.OpenComponent<LoadingScreen>(0);
            builder.AddAttribute(1, "ChildContent", router);
            builder.CloseComponent();
        }
    }
}
