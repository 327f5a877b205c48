// Stand-in for the device web view's side of Microsoft.AspNetCore.Components.WebView.Maui: a WebViewManager whose
// messages to and from blazor.webview.js travel over a WebSocket.
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.FileProviders;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

class PageWebViewManager : WebViewManager
{
    readonly WebSocket socket;
    readonly Uri appBaseUri;
    readonly Channel<string> outgoing = Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });

    public PageWebViewManager(WebSocket socket, IServiceProvider services, Dispatcher dispatcher, Uri appBaseUri, IFileProvider fileProvider, string hostPageRelativePath)
        : base(services, dispatcher, appBaseUri, fileProvider, new JSComponentConfigurationStore(), hostPageRelativePath)
    {
        this.socket = socket;
        this.appBaseUri = appBaseUri;
    }

    public bool TryGetResponse(string uri, bool allowFallbackOnHostPage, out int statusCode, out Stream content, out IDictionary<string, string> headers) =>
        TryGetResponseContent(uri, allowFallbackOnHostPage, out statusCode, out _, out content, out headers);

    /// <summary>
    /// The browser loads its pages itself; nothing here asks the manager to navigate.
    /// </summary>
    protected override void NavigateCore(Uri absoluteUri)
    {
    }

    /// <summary>
    /// Once the page has gone, a JS call still made (components disposing, a storage write under
    /// way) is answered as done with no value: disposing the page's scope does not wait for it
    /// forever, and a write that a device's web view, living as long as the app, would have made
    /// does not end the program.
    /// </summary>
    protected override void SendMessage(string message)
    {
        if (outgoing.Writer.TryWrite(message) || !message.StartsWith("__bwv:[\"BeginInvokeJS\","))
            return;
        var handle = JsonDocument.Parse(message.Substring(6)).RootElement[1].GetInt64();
        Task.Run(() => MessageReceived(appBaseUri, $"__bwv:[\"EndInvokeJS\",{handle},true,\"[{handle},true,null]\"]"));
    }

    /// <summary>
    /// Hands each socket message to the manager and sends its messages back, until the page goes.
    /// </summary>
    public async Task RunAsync(CancellationToken token)
    {
        var sending = Task.Run(async () =>
        {
            await foreach (var message in outgoing.Reader.ReadAllAsync())
                await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, token);
        });
        var buffer = new byte[64 * 1024];
        var received = new MemoryStream();
        while (true)
        {
            var result = await socket.ReceiveAsync(buffer, token);
            if (result.MessageType == WebSocketMessageType.Close)
                break;
            received.Write(buffer, 0, result.Count);
            if (result.EndOfMessage)
            {
                MessageReceived(appBaseUri, Encoding.UTF8.GetString(received.ToArray()));
                received.SetLength(0);
            }
        }
        outgoing.Writer.Complete();
        await sending;
    }
}
