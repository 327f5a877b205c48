// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui's BlazorWebView and RootComponent:
// when its page is shown it serves the host page on a loopback address (QURAN_URL, default http://127.0.0.1:5180)
// for a browser to open, and runs the RootComponents there through a WebViewManager per page load.
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.StaticWebAssets;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public class BlazorWebView : View
{
    const string BridgePath = "/_blazorwebview";

    /// <summary>
    /// Defines window.external over a WebSocket (the device's web view gives it natively) and starts
    /// Blazor once the socket is open.
    /// </summary>
    const string BridgeScript = @"<script>
(function () {
    var socket = new WebSocket(location.origin.replace(/^http/, 'ws') + '" + BridgePath + @"');
    var receivers = [];
    window.external = {
        sendMessage: function (message) { socket.send(message); },
        receiveMessage: function (callback) { receivers.push(callback); }
    };
    socket.onmessage = function (e) { receivers.forEach(function (callback) { callback(e.data); }); };
    socket.onopen = function () { Blazor.start(); };
})();
</script>";

    string url;
    IFileProvider fileProvider;
    string hostPageRelativePath;
    PageWebViewManager contentManager;

    public BlazorWebView()
    {
        Loaded += (s, e) => Start();
    }

    public string HostPage { get; set; }

    public List<RootComponent> RootComponents { get; } = new List<RootComponent>();

    void Start()
    {
        url = Environment.GetEnvironmentVariable("QURAN_URL") ?? "http://127.0.0.1:5180";
        // The app package's folder holding the host page, as on a device, plus the referenced
        // libraries' static web assets (_content/..., _framework/...) from the build's manifest.
        var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions
        {
            ApplicationName = IPlatformApplication.Current.Application.GetType().Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory,
            WebRootPath = Path.Combine(AppContext.BaseDirectory, Path.GetDirectoryName(HostPage)),
        });
        builder.WebHost.UseKestrelCore().UseUrls(url);
        StaticWebAssetsLoader.UseStaticWebAssets(builder.Environment, builder.Configuration);
        var app = builder.Build();
        fileProvider = app.Environment.WebRootFileProvider;
        hostPageRelativePath = Path.GetFileName(HostPage);
        contentManager = new PageWebViewManager(null, IPlatformApplication.Current.Services, new MainThreadDispatcher(Dispatcher), new Uri(url + "/"), fileProvider, hostPageRelativePath);
        app.UseWebSockets();
        app.Run(context => context.WebSockets.IsWebSocketRequest && context.Request.Path == BridgePath
            ? RunPageAsync(context)
            : ServeAsync(context));
        app.StartAsync().ContinueWith(t => Console.WriteLine(t.IsFaulted
            ? $"BlazorWebView: could not listen on {url}: {t.Exception.InnerException.Message}"
            : $"BlazorWebView: open {url}/ in a browser"));
    }

    async Task ServeAsync(HttpContext context)
    {
        var uri = new Uri(new Uri(url), context.Request.Path + context.Request.QueryString).AbsoluteUri;
        bool allowFallbackOnHostPage = context.Request.Headers.Accept.ToString().Contains("text/html");
        if (!contentManager.TryGetResponse(uri, allowFallbackOnHostPage, out var statusCode, out var content, out var headers))
        {
            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return;
        }
        context.Response.StatusCode = statusCode;
        foreach (var header in headers)
            context.Response.Headers[header.Key] = header.Value;
        using (content)
        {
            if (context.Response.ContentType?.StartsWith("text/html") != true)
            {
                await content.CopyToAsync(context.Response.Body);
                return;
            }
            var html = await new StreamReader(content).ReadToEndAsync();
            html = Regex.Replace(html, @"<script\s+src=""_framework/blazor\.webview\.js""\s*>\s*</script>",
                m => m.Value.Replace("<script", "<script autostart=\"false\"") + BridgeScript);
            await context.Response.WriteAsync(html);
        }
    }

    /// <summary>
    /// One page load: a WebViewManager on the app's services with the RootComponents, talking to the page over its socket.
    /// </summary>
    async Task RunPageAsync(HttpContext context)
    {
        using var socket = await context.WebSockets.AcceptWebSocketAsync();
        var appBaseUri = new Uri($"{context.Request.Scheme}://{context.Request.Host}/");
        await using var manager = new PageWebViewManager(socket, IPlatformApplication.Current.Services, new MainThreadDispatcher(Dispatcher), appBaseUri, fileProvider, hostPageRelativePath);
        foreach (var rootComponent in RootComponents)
            await manager.Dispatcher.InvokeAsync(() => manager.AddRootComponentAsync(rootComponent.ComponentType, rootComponent.Selector, ParameterView.Empty));
        await manager.RunAsync(context.RequestAborted);
    }
}

public class RootComponent
{
    public string Selector { get; set; }

    public Type ComponentType { get; set; }
}
