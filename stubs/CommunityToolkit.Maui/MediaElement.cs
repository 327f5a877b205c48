// Stand-in for CommunityToolkit.Maui's MediaElement and MediaSource: the device's player, here one that
// opens a local WAV file and plays it by the clock (Position moves, nothing sounds).
using System.Diagnostics;
using System.Text;
using CommunityToolkit.Maui.Core.Primitives;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace CommunityToolkit.Maui.Views;

public class MediaSource
{
    MediaSource(string path) => Path = path;

    internal string Path { get; }

    public static implicit operator MediaSource(string path) => new MediaSource(path);
}

public class MediaElement : View
{
    readonly Stopwatch clock = new Stopwatch();
    IDispatcherTimer timer;
    MediaSource source;
    /// <summary>
    /// The position when the clock last started, or the position itself while not playing.
    /// </summary>
    TimeSpan startPosition;

    public event EventHandler<MediaPositionChangedEventArgs> PositionChanged;
    public event EventHandler<MediaStateChangedEventArgs> StateChanged;
    public event EventHandler MediaOpened;
    public event EventHandler MediaEnded;
    public event EventHandler<MediaFailedEventArgs> MediaFailed;

    public bool ShouldAutoPlay { get; set; }
    public bool ShouldKeepScreenOn { get; set; }
    public bool ShouldShowPlaybackControls { get; set; }
    public double Volume { get; set; } = 1;
    public MediaElementState CurrentState { get; private set; }
    public TimeSpan Duration { get; private set; }

    public TimeSpan Position => CurrentState == MediaElementState.Playing
        ? (startPosition + clock.Elapsed < Duration ? startPosition + clock.Elapsed : Duration)
        : startPosition;

    /// <summary>
    /// Setting a source opens it after the current call, as a device player opens it in the background.
    /// </summary>
    public MediaSource Source
    {
        get => source;
        set
        {
            source = value;
            timer?.Stop();
            startPosition = TimeSpan.Zero;
            Duration = TimeSpan.Zero;
            SetState(MediaElementState.Opening);
            // Only a WAV file gets a duration here; any other format, or a string that is not a
            // local file path such as a URL, ends in MediaFailed, unlike the toolkit's element,
            // which also plays other formats and remote URIs.
            Dispatcher.Dispatch(Open);
        }
    }

    void Open()
    {
        try
        {
            Duration = ReadWavDuration(source.Path);
        }
        catch (Exception)
        {
            SetState(MediaElementState.Failed);
            MediaFailed?.Invoke(this, new MediaFailedEventArgs());
            return;
        }
        MediaOpened?.Invoke(this, EventArgs.Empty);
        if (CurrentState == MediaElementState.Opening)
            SetState(MediaElementState.Stopped);
    }

    /// <summary>
    /// The length of a RIFF/WAVE file: its data chunk's size over the byte rate of its fmt chunk.
    /// </summary>
    static TimeSpan ReadWavDuration(string path)
    {
        using var reader = new BinaryReader(File.OpenRead(path));
        string Id() => Encoding.ASCII.GetString(reader.ReadBytes(4));
        if (Id() != "RIFF" || reader.ReadInt32() < 0 || Id() != "WAVE")
            throw new InvalidDataException($"{path} is not a WAV file");
        int byteRate = 0;
        while (true)
        {
            string id = Id();
            int size = reader.ReadInt32();
            if (id == "data")
                return TimeSpan.FromSeconds((double)size / byteRate);
            if (id == "fmt ")
            {
                reader.ReadBytes(8);
                byteRate = reader.ReadInt32();
                size -= 12;
            }
            reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
        }
    }

    public void Play()
    {
        if (Duration == TimeSpan.Zero)
            return;
        startPosition = Position >= Duration ? TimeSpan.Zero : Position;
        clock.Restart();
        if (timer is null)
        {
            timer = Dispatcher.CreateTimer();
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += (s, e) => Tick();
        }
        timer.Start();
        // Position moves only by the clock, checked by a 100 ms timer; nothing sounds and Volume
        // has no effect, unlike the toolkit's element.
        SetState(MediaElementState.Playing);
    }

    public void Pause()
    {
        startPosition = Position;
        timer?.Stop();
        SetState(MediaElementState.Paused);
    }

    public void Stop()
    {
        timer?.Stop();
        startPosition = TimeSpan.Zero;
        SetState(MediaElementState.Stopped);
        PositionChanged?.Invoke(this, new MediaPositionChangedEventArgs());
    }

    public void SeekTo(TimeSpan position)
    {
        startPosition = position < TimeSpan.Zero ? TimeSpan.Zero : position < Duration ? position : Duration;
        clock.Restart();
        PositionChanged?.Invoke(this, new MediaPositionChangedEventArgs());
    }

    void Tick()
    {
        var position = Position;
        // These event args carry no position, unlike the toolkit's, so a handler has to read
        // Position from the element.
        PositionChanged?.Invoke(this, new MediaPositionChangedEventArgs());
        if (position >= Duration)
        {
            timer.Stop();
            startPosition = Duration;
            SetState(MediaElementState.Stopped);
            MediaEnded?.Invoke(this, EventArgs.Empty);
        }
    }

    void SetState(MediaElementState state)
    {
        if (CurrentState == state)
            return;
        CurrentState = state;
        StateChanged?.Invoke(this, new MediaStateChangedEventArgs());
    }
}
