// Stand-in for the platform's main (UI) thread: MAUI's IDispatcher, IDispatcherTimer and IDispatcherProvider over
// one loop that the host runs on its main thread.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace QuranMauiApp.Host;

class HostDispatcher : IDispatcher
{
    readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
    Thread thread;

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public bool Dispatch(Action action) => queue.TryAdd(action);

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(t => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new HostDispatcherTimer(this);

    /// <summary>
    /// Runs the dispatched work on the calling thread, which becomes the main thread, until Stop.
    /// </summary>
    public void Run()
    {
        thread = Thread.CurrentThread;
        SynchronizationContext.SetSynchronizationContext(new HostSynchronizationContext(this));
        foreach (var action in queue.GetConsumingEnumerable())
            action();
    }

    public void Stop() => queue.CompleteAdding();

    class HostSynchronizationContext : SynchronizationContext
    {
        readonly HostDispatcher dispatcher;

        public HostSynchronizationContext(HostDispatcher dispatcher) => this.dispatcher = dispatcher;

        public override void Post(SendOrPostCallback d, object state) => dispatcher.Dispatch(() => d(state));
    }
}

class HostDispatcherTimer : IDispatcherTimer
{
    readonly HostDispatcher dispatcher;
    Timer timer;

    public HostDispatcherTimer(HostDispatcher dispatcher) => this.dispatcher = dispatcher;

    public TimeSpan Interval { get; set; }
    public bool IsRepeating { get; set; } = true;
    public bool IsRunning { get; private set; }

    public event EventHandler Tick;

    public void Start()
    {
        if (IsRunning)
            return;
        IsRunning = true;
        timer = new Timer(_ => dispatcher.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
    }

    public void Stop()
    {
        IsRunning = false;
        timer?.Dispose();
        timer = null;
    }

    void OnTick()
    {
        if (!IsRunning)
            return;
        if (!IsRepeating)
            Stop();
        Tick?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>
/// Every thread gets the one main-thread dispatcher: the app has one window.
/// </summary>
class HostDispatcherProvider : IDispatcherProvider
{
    readonly IDispatcher dispatcher;

    public HostDispatcherProvider(IDispatcher dispatcher) => this.dispatcher = dispatcher;

    public IDispatcher GetForCurrentThread() => dispatcher;
}
