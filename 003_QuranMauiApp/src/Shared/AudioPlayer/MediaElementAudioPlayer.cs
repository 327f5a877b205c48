using CommunityToolkit.Mvvm.Messaging;
using Quran.Application.Shared.Common.Interfaces;
using quranRCL.Shared.AudioPlayer;

namespace QuranMauiApp.Shared.AudioPlayer
{
    /// <summary>
    /// The device's IAudioPlayer: sends AudioAction messages to MainPage, which drives its
    /// MediaElement, and turns MainPage's AudioEvent messages back into the callbacks. Aya times
    /// arrive in milliseconds; positions, steps and the reported position are in seconds.
    /// </summary>
    public class MediaElementAudioPlayer : IAudioPlayer, IDisposable
    {
        List<IPlaylistItem> playlist = new();
        int currentIndex;
        /// <summary>
        /// The position MainPage last reported; on the device Seek is a step from it.
        /// </summary>
        double position;
        /// <summary>
        /// True from MainPage's pause until its next play or stop.
        /// </summary>
        bool paused;

        public Func<int, int, Task> OnAyaEnd { get; set; }
        public Func<int, int, Task> OnAyaStart { get; set; }
        public Func<Task> OnEnd { get; set; }
        public Func<Task> OnLoad { get; set; }
        public Func<Task> OnPause { get; set; }
        public Func<Task> OnFailed { get; set; }
        public Func<double, Task> OnPlay { get; set; }
        public Func<Task> OnSeek { get; set; }
        public Func<double, Task> OnStep { get; set; }
        public Func<Task> OnStop { get; set; }

        public MediaElementAudioPlayer()
        {
            WeakReferenceMessenger.Default.Register<AudioEvent>(this, (r, e) => HandleAudioEvent(e));
        }

        /// <summary>
        /// The page's scope disposes its player, which then stops hearing MainPage's events.
        /// </summary>
        public void Dispose() => WeakReferenceMessenger.Default.UnregisterAll(this);

        void HandleAudioEvent(AudioEvent e)
        {
            position = e.Position.TotalSeconds;
            switch (e.Event)
            {
                case MediaEvent.OnPlay:
                    paused = false;
                    RaiseOnPlay(position);
                    break;
                case MediaEvent.OnPause:
                    paused = true;
                    RaiseOnPause();
                    break;
                case MediaEvent.OnStop:
                    paused = false;
                    RaiseOnStop();
                    break;
                case MediaEvent.OnMediaOpened:
                    RaiseOnLoad();
                    break;
                case MediaEvent.OnMediaEnded:
                    RaiseOnEnd();
                    break;
                case MediaEvent.OnMediaFailed:
                    OnFailed?.Invoke();
                    break;
                case MediaEvent.OnAyaStart:
                    currentIndex = e.Index;
                    RaiseOnAyaStart(e.AyaId, e.Index);
                    break;
                case MediaEvent.OnAyaEnd:
                    RaiseOnAyaEnd(e.AyaId, e.Index);
                    break;
            }
        }

        void Send(string action, int index = 0, string src = null, double timeStartMs = 0, double timeEndMs = 0, int ayaId = 0)
        {
            WeakReferenceMessenger.Default.Send(new AudioAction
            {
                Action = action,
                Index = index,
                Src = src,
                AyaTimeStart = TimeSpan.FromMilliseconds(timeStartMs),
                AyaTimeEnd = TimeSpan.FromMilliseconds(timeEndMs),
                AyaId = ayaId
            });
        }

        public Task CreateAudioPlayer(List<IPlaylistItem> playlist)
        {
            this.playlist = playlist;
            return Task.CompletedTask;
        }

        public Task<double> GetPosition() => Task.FromResult(position);

        public Task Next() => Play(currentIndex + 1);

        public Task Previous() => Play(currentIndex - 1);

        public Task SkipTo(int index) => Play(index);

        public Task Play(int index) => PlayAt(index, playlist[index].File, 0, 0, 0);

        /// <summary>
        /// Playing the paused track again with no aya resumes it where it paused, so the
        /// highlighted aya goes on.
        /// </summary>
        public Task PlayAt(int index, string source, int currentAyaTimeStart, int currentAyaTimeEnd, int ayaId)
        {
            if (paused && ayaId == 0 && index == currentIndex)
            {
                Send("Play");
                return Task.CompletedTask;
            }
            currentIndex = index;
            Send("seekToAndPlay", index, source, currentAyaTimeStart, currentAyaTimeEnd, ayaId);
            return Task.CompletedTask;
        }

        public Task setNextAyaData(int index, int currentAyaTimeStart, int currentAyaTimeEnd, int ayaId)
        {
            Send("NextAyaData", index, null, currentAyaTimeStart, currentAyaTimeEnd, ayaId);
            return Task.CompletedTask;
        }

        public Task Pause()
        {
            Send("Pause");
            return Task.CompletedTask;
        }

        public Task Stop(int index)
        {
            Send("Stop", index);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The device has one media element, so stopping several players stops that one.
        /// </summary>
        public Task StopMultiple(int index) => Stop(index);

        /// <summary>
        /// A step in seconds from the current position, which MainPage adds.
        /// </summary>
        public Task Seek(double position)
        {
            Send("seekStep", currentIndex, null, position * 1000);
            return Task.CompletedTask;
        }

        public Task RepeatCurrent(double position)
        {
            Send("repeatCurrentAya", currentIndex, null, position * 1000);
            return Task.CompletedTask;
        }

        public Task Volume(double volume)
        {
            WeakReferenceMessenger.Default.Send(new AudioAction { Action = "Volume", Volume = volume });
            return Task.CompletedTask;
        }

        public void RaiseOnAyaEnd(int id, int trackIndex) => OnAyaEnd?.Invoke(id, trackIndex);
        public void RaiseOnAyaStart(int id, int trackIndex) => OnAyaStart?.Invoke(id, trackIndex);
        public void RaiseOnEnd() => OnEnd?.Invoke();
        public void RaiseOnLoad() => OnLoad?.Invoke();
        public void RaiseOnPause() => OnPause?.Invoke();
        public void RaiseOnPlay(double duration) => OnPlay?.Invoke(duration);
        public void RaiseOnSeek() => OnSeek?.Invoke();
        public void RaiseOnStep(double seek) => OnStep?.Invoke(seek);
        public void RaiseOnStop() => OnStop?.Invoke();
    }

    public static class MauiBlazorMediaElementExtensions
    {
        /// <summary>
        /// Joins MainPage's media element to the Blazor pages: they play through this IAudioPlayer.
        /// </summary>
        public static MauiAppBuilder UseMauiBlazorMediaElement(this MauiAppBuilder builder)
        {
            builder.Services.AddScoped<IAudioPlayer, MediaElementAudioPlayer>();
            return builder;
        }
    }
}
