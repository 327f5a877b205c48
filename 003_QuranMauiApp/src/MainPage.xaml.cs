/*
 * Hosts a MediaElement and links it to the rest of the app through WeakReferenceMessenger:
 * AudioAction messages drive playback and AudioEvent messages report what happened. Each action
 * runs on the main thread. A seekToAndPlay for a new index sets Source and leaves its seek and
 * play pending until MediaOpened. Two 100 ms timers poll the position against nextAyaAudioAction:
 * the start timer sends OnAyaStart when the position enters the verse, then hands over to the end
 * timer, which sends OnAyaEnd at the verse end. Media events arrive only after mediaElement_Loaded
 * subscribes them.
 */
using quranRCL.Shared.AudioPlayer;
using QuranMauiApp.Shared.AudioPlayer;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Mvvm.Messaging;
namespace QuranMauiApp
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Set only once a verse-start event has been sent; until then MediaEnded is ignored, so an
        /// early end from loading or seeking is not reported as OnMediaEnded.
        /// </summary>
        bool mediaInitialized = false;

        int currentAyaId;
        /// <summary>
        /// Compared with nextAyaAudioAction.AyaId so each verse start is sent once. seekToAndPlay
        /// resets it to 0, so the next matching poll sends the start again.
        /// </summary>
        int sentStartedAyaId; // this is used to determine we have sent a started event
        TimeSpan currentAyaTimeEnd = TimeSpan.Zero;
        bool ayaStarted = false;
        bool ayaEnded = false;
        /// <summary>
        /// Lower bound for seekStep and target of repeatCurrentAya. seekToAndPlay sets it, and each
        /// reported verse start moves it forward.
        /// </summary>
        TimeSpan currentAyaTimeStart = TimeSpan.Zero;
        /// <summary>
        /// These three fields hold a seek that seekToAndPlay requests for a new Source;
        /// mediaElement_MediaOpened applies it once the new media has opened.
        /// </summary>
        MediaElementState requestMediaElementState;
        TimeSpan requestSeekPosition;
        bool seekToRequest = false;
        /// <summary>
        /// The verse whose bounds both timers poll against. It is replaced by seekToAndPlay and
        /// NextAyaData.
        /// </summary>
        AudioAction nextAyaAudioAction;
        /// <summary>
        /// After the first state change this is always "State", so the "Playing" test in the Paused
        /// case never matches and any pause after the first state change reports OnPause.
        /// </summary>
        string lastState = String.Empty;
        string mediaStatus = String.Empty;
        /// <summary>
        /// -1 until the first seekToAndPlay. While it is -1, seekStep and repeatCurrentAya do
        /// nothing. It is also compared with an incoming index to decide whether Source must be
        /// reloaded.
        /// </summary>
        int currentIndex = -1;
        /// <summary>
        /// Elapsed fires on a pool thread, so the constructor's handlers post each tick to the main
        /// thread before touching the media element.
        /// </summary>
        System.Timers.Timer audioPlayAyaStartTimer = new System.Timers.Timer();
        System.Timers.Timer audioPlayAyaEndTimer = new System.Timers.Timer();
        int refreshTime = 100;


        public string MediaStatus
        {
            get { return mediaStatus; }
            private set
            {
                mediaStatus = value;
                OnPropertyChanged(nameof(MediaStatus));
            }
        }

        /// <summary>
        /// Returns the name of the current MediaElementState, such as "Playing", or an empty string
        /// before the element exists.
        /// </summary>
        public string State
        {
            get
            {
                if (mediaElement is not null)
                    return Enum.GetName(typeof(MediaElementState), mediaElement.CurrentState);
                else
                    return "";
            }
        }

        /// <summary>
        /// Formats as position/duration, for example "1:05/3:20".
        /// </summary>
        public string Position
        {
            get
            {
                if (mediaElement is not null)
                {
                    var position = mediaElement.Position;
                    var duration = mediaElement.Duration;
                    return ToShortTimeString(position) + "/" + ToShortTimeString(duration);
                }
                    
                else
                    return "";
            }
        }

        /// <summary>
        /// Hours appear only when positive, and minutes are zero-padded only after an hour. For
        /// example, 1h 5m 7s gives "1:05:07", 65 s gives "1:05", 30 s gives "0:30" (TotalMinutes
        /// 0.5 is positive), and zero or any negative span gives "00".
        /// </summary>
        public string ToShortTimeString(System.TimeSpan t)
        {
            string result = "";
            if (t.Hours > 0)
            {
                result = $"{t.Hours}:";
            }
            if (t.TotalMinutes > 0)
            {
                if (t.Hours == 0)
                {
                    result += $"{t.Minutes}:";
                }
                else
                {
                    result += t.Minutes.ToString("D2") + ":";
                }
            }
            if (t.TotalSeconds > 0)
            {
                result += t.Seconds.ToString("D2");
            }
            else
            {
                result += "00";
            }
            return result;
        }

        /// <summary>
        /// Reads 1 when there is no element. The setter writes and raises change notification only
        /// when the value actually differs, and it does nothing without an element.
        /// </summary>
        public double Volume
        { 
            get
            {
                if (mediaElement is not null)
                    return mediaElement.Volume;
                else
                    return 1;
            }
            set
            {
                bool needChange = false;
                if (mediaElement is not null)
                {
                    if (mediaElement.Volume != value)
                    {
                        mediaElement.Volume = value;
                        needChange = true;
                    }
                }
                if (needChange)
                    OnPropertyChanged(nameof(Volume));
            }
        }

        void mediaElement_PositionChanged(System.Object sender, CommunityToolkit.Maui.Core.Primitives.MediaPositionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Position));

        }

        /// <summary>
        /// Only the start timer is started or stopped here. The end timer is stopped by
        /// HandleAyaEndTimerAsync or mediaElement_MediaEnded.
        /// </summary>
        void mediaElement_StateChanged(System.Object sender, CommunityToolkit.Maui.Core.Primitives.MediaStateChangedEventArgs e)
        {
            MediaEvent mediaEvent = MediaEvent.NoEvent;
            switch (mediaElement.CurrentState)
            {
                case MediaElementState.Paused:
                    if (lastState == "Playing" || lastState == "State")
                    {
                        mediaEvent = MediaEvent.OnPause;
                        audioPlayAyaStartTimer.Stop();
                    }
                    break;
                // Resuming play restarts the start poll, so a verse start reached after a pause is
                // still detected.
                case MediaElementState.Playing:
                    mediaEvent = MediaEvent.OnPlay;
                    audioPlayAyaStartTimer.Start();
                    break;
                // lastState is empty only before the first state change, so a Stopped state that
                // comes first is not reported.
                case MediaElementState.Stopped:
                    if (lastState != String.Empty)
                    {
                        mediaEvent = MediaEvent.OnStop;
                        audioPlayAyaStartTimer.Stop();
                    }
                    break;
                case MediaElementState.Failed:
                    mediaEvent = MediaEvent.OnMediaFailed;
                    audioPlayAyaStartTimer.Stop();
                    break;
                // States not listed here, and a Paused or Stopped state that is not reported,
                // leave mediaEvent as NoEvent.
                case MediaElementState.Buffering:
                    mediaEvent = MediaEvent.OnBuffering;
                    break;
            }
            OnPropertyChanged(nameof(State));
            lastState = "State";
            // An AudioEvent is sent for every state change, including NoEvent, carrying the
            // current index and position.
            AudioEvent audioEvent = new AudioEvent();
            audioEvent.Index = currentIndex;
            audioEvent.Event = mediaEvent;
            audioEvent.Position = mediaElement.Position;
            WeakReferenceMessenger.Default.Send(audioEvent);
        }

        /// <summary>
        /// Releases the platform player behind the element when the page unloads.
        /// </summary>
        private void ContentPage_Unloaded(object? sender, EventArgs e)
        {
            mediaElement.Handler?.DisconnectHandler();
        }

        /// <summary>
        /// Runs on the main thread, where the timer's tick is posted, like the AudioAction messages
        /// that change the verse fields.
        /// </summary>
        private async Task HandleAyaStartTimerAsync() // Timer Elapsed
        {
            // This verse's start was already sent, so further ticks do nothing until a new verse
            // or a reset arrives.
            if (sentStartedAyaId == nextAyaAudioAction.AyaId)
            {
                return;
            }
            // The window is half-open. With a start of 5 s and an end of 12 s, a position of 4.9 s
            // keeps polling, 5.0 s reports the start, and 12.0 s or later never reports it.
            if (mediaElement.Position >= nextAyaAudioAction.AyaTimeStart && mediaElement.Position < nextAyaAudioAction.AyaTimeEnd)
            {
                audioPlayAyaStartTimer.Stop();
                audioPlayAyaEndTimer.Start();
                mediaInitialized = true;
                // The started verse is now the current one: repeat and rewind go back to its start.
                currentAyaTimeStart = nextAyaAudioAction.AyaTimeStart;
                AudioEvent audioEvent = new AudioEvent();
                audioEvent.AyaId = nextAyaAudioAction.AyaId;
                audioEvent.Index = currentIndex;
                audioEvent.Event = MediaEvent.OnAyaStart;
                audioEvent.Position = mediaElement.Position;
                WeakReferenceMessenger.Default.Send(audioEvent);
                sentStartedAyaId = audioEvent.AyaId;
            }
        }

        

        /// <summary>
        /// Polls the same nextAyaAudioAction as the start timer. It stops itself and sends OnAyaEnd
        /// once the position reaches AyaTimeEnd. This event carries no AyaId. The start timer is
        /// not restarted here; that waits for NextAyaData or a Playing state.
        /// </summary>
        private async Task HandleAyaEndTimerAsync() // Timer Elapsed
        {
            if (mediaElement.Position >= nextAyaAudioAction.AyaTimeEnd)
            {
                ayaEnded = true;
                audioPlayAyaEndTimer.Stop();
                AudioEvent audioEvent = new AudioEvent();
                audioEvent.Index = currentIndex;
                audioEvent.Event = MediaEvent.OnAyaEnd;
                audioEvent.Position = mediaElement.Position;
                WeakReferenceMessenger.Default.Send(audioEvent);
            }
        }

        private void mediaElement_MediaFailed(object? sender, MediaFailedEventArgs e)
        {
            MediaStatus = "Media Failed";
            AudioEvent audioEvent = new AudioEvent();
            audioEvent.Index = currentIndex;
            audioEvent.Event = MediaEvent.OnMediaFailed;
            audioEvent.Position = mediaElement.Position;
            WeakReferenceMessenger.Default.Send(audioEvent);
        }

        private void mediaElement_MediaEnded(object? sender, EventArgs e)
        {
            if (!mediaInitialized)
            {
                return;
            }
            audioPlayAyaStartTimer.Stop();
            audioPlayAyaEndTimer.Stop();
            MediaStatus = "Media Ended";
            AudioEvent audioEvent = new AudioEvent();
            audioEvent.Index = currentIndex;
            audioEvent.Event = MediaEvent.OnMediaEnded;
            audioEvent.Position = mediaElement.Position;
            WeakReferenceMessenger.Default.Send(audioEvent);
        }

        /// <summary>
        /// OnMediaOpened is sent before the pending seek is applied. The requested state is cleared
        /// only when play is actually resumed.
        /// </summary>
        private void mediaElement_MediaOpened(object? sender, EventArgs e)
        {
            MediaStatus = "Media Opened";
            AudioEvent audioEvent = new AudioEvent();
            audioEvent.Index = currentIndex;
            audioEvent.Event = MediaEvent.OnMediaOpened;
            audioEvent.Position = mediaElement.Position;
            WeakReferenceMessenger.Default.Send(audioEvent);
            if (seekToRequest)
            {
                mediaElement.SeekTo(requestSeekPosition);
                seekToRequest = false;
                if (requestMediaElementState == MediaElementState.Playing)
                {
                    mediaElement.Play();
                    requestMediaElementState = MediaElementState.None;
                }
            }
        }

        public MainPage()
        {
            InitializeComponent();

            // Registering with this as recipient lets the messenger hold the page weakly. The work
            // is posted to the main thread because the media element must be used from there.
            WeakReferenceMessenger.Default.Register<AudioAction>(this, async (m, e) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    switch (e.Action)
                    {
                        case "seekStep":
                            {
                                if (currentIndex == -1)
                                {
                                    return;
                                }
                                // For seekStep, AyaTimeStart carries the step offset, and the
                                // result is clamped to the current verse start. For example,
                                // position 0:20 with a step of −10 s and a verse starting at 0:15
                                // gives 0:10, which becomes 0:15. The seek happens only while
                                // paused or playing, and it always resumes play.
                                TimeSpan pos = mediaElement.Position + e.AyaTimeStart;
                                if (pos < currentAyaTimeStart)
                                {
                                    pos = currentAyaTimeStart;
                                }
                                if (mediaElement.CurrentState == MediaElementState.Paused ||
                                mediaElement.CurrentState == MediaElementState.Playing)
                                {
                                    mediaElement.SeekTo(pos);
                                    mediaElement.Play();
                                }
                            }
                            break;
                        case "repeatCurrentAya":
                            {
                                if (currentIndex == -1 ||
                                ( mediaElement.CurrentState != MediaElementState.Paused &&
                                mediaElement.CurrentState != MediaElementState.Playing))
                                {
                                    return;
                                }
                                mediaElement.SeekTo(currentAyaTimeStart);
                                mediaElement.Play();
                            }
                            break;
                        case "seekToAndPlay":
                            {
                                requestMediaElementState = MediaElementState.Playing;
                                // A different index means a different audio file: Source is
                                // replaced, and the seek and play wait for MediaOpened. The same
                                // index is sought directly.
                                if (currentIndex == -1 || currentIndex != e.Index)
                                {
                                    requestSeekPosition = e.AyaTimeStart;
                                    seekToRequest = true;
                                    mediaElement.Source = e.Src;
                                }
                                else
                                {
                                    mediaElement.SeekTo(e.AyaTimeStart);
                                    if (requestMediaElementState == MediaElementState.Playing)
                                    {
                                        mediaElement.Play();
                                    }
                                }
                                // The start timer is not started here; the resulting Playing state
                                // starts it. currentIndex is updated only after the comparison
                                // above has used the old value.
                                nextAyaAudioAction = e;
                                // A new request reports its verse's start even when that verse was
                                // the last one reported, as after a stop.
                                sentStartedAyaId = 0;
                                currentAyaId = e.AyaId;
                                currentAyaTimeStart = e.AyaTimeStart;
                                currentAyaTimeEnd = e.AyaTimeEnd;
                                currentIndex = e.Index;
                            }
                            break;
                        case "Play":
                            mediaElement.Play();
                            break;
                        case "Pause":
                            // Pausing is skipped while stopped.
                            if (mediaElement.CurrentState != MediaElementState.Stopped)
                            {
                                mediaElement.Pause();
                            }
                            break;
                        case "Stop":
                            mediaElement.Stop();
                            break;
                        case "Volume":
                            Volume = e.Volume;
                            break;
                        // Queues the next verse's bounds and resumes the start poll.
                        // sentStartedAyaId is left unchanged, so an AyaId equal to the last one
                        // sent is not reported again.
                        case "NextAyaData":
                            ayaStarted = false;
                            ayaEnded = false;
                            nextAyaAudioAction = e;
                            audioPlayAyaStartTimer.Start();
                            break;
                    }
                });
            });

            // AutoReset makes both timers tick every refreshTime (100 ms) until Stop is called.
            audioPlayAyaStartTimer.Elapsed += (sender, e) => MainThread.BeginInvokeOnMainThread(async () => { await HandleAyaStartTimerAsync(); });
            audioPlayAyaStartTimer.Interval = refreshTime;
            audioPlayAyaStartTimer.AutoReset = true;
            audioPlayAyaEndTimer.Elapsed += (sender, e) => MainThread.BeginInvokeOnMainThread(async () => { await HandleAyaEndTimerAsync(); });
            audioPlayAyaEndTimer.Interval = refreshTime;
            audioPlayAyaEndTimer.AutoReset = true;
        }

        /// <summary>
        /// Until this runs, none of the media handlers above receive events.
        /// </summary>
        private void mediaElement_Loaded(object sender, EventArgs e)
        {
            mediaElement.PositionChanged += mediaElement_PositionChanged;
            mediaElement.StateChanged += mediaElement_StateChanged;
            mediaElement.MediaOpened += mediaElement_MediaOpened;
            mediaElement.MediaEnded += mediaElement_MediaEnded;
            mediaElement.MediaFailed += mediaElement_MediaFailed;
        }

    }
}
