// Stand-in for the Blazor dispatcher of Microsoft.AspNetCore.Components.WebView.Maui: a BlazorWebView's components run
// on the app's main thread, as on a device.
using Microsoft.Maui.Dispatching;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

class MainThreadDispatcher : Dispatcher
{
    readonly IDispatcher dispatcher;

    public MainThreadDispatcher(IDispatcher dispatcher) => this.dispatcher = dispatcher;

    public override bool CheckAccess() => !dispatcher.IsDispatchRequired;

    public override Task InvokeAsync(Action workItem)
    {
        if (!CheckAccess())
            return dispatcher.DispatchAsync(workItem);
        workItem();
        return Task.CompletedTask;
    }

    public override Task InvokeAsync(Func<Task> workItem) => CheckAccess() ? workItem() : dispatcher.DispatchAsync(workItem);

    public override Task<TResult> InvokeAsync<TResult>(Func<TResult> workItem) =>
        CheckAccess() ? Task.FromResult(workItem()) : dispatcher.DispatchAsync(workItem);

    public override Task<TResult> InvokeAsync<TResult>(Func<Task<TResult>> workItem) =>
        CheckAccess() ? workItem() : dispatcher.DispatchAsync(workItem);
}
