// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui's service registrations
// (AddMauiBlazorWebView, AddBlazorWebViewDeveloperTools).
namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    /// <summary>
    /// Registers the services a WebViewManager's components need (navigation, JS runtime, ...).
    /// </summary>
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
    {
        return services.AddBlazorWebView();
    }

    public static IServiceCollection AddBlazorWebViewDeveloperTools(this IServiceCollection services)
    {
        return services;
    }
}
