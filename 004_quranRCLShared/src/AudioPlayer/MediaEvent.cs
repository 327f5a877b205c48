/*
 * Names the playback events with fixed integer codes from 0 to 10; NoEvent uses -1 to mean no
 * event.
 */
namespace quranRCL.Shared.AudioPlayer
{
    public enum MediaEvent
    {
        OnPlay = 0,
        OnPause = 1,
        OnStop = 2,
        OnMediaOpened = 3,
        OnPositionChanged = 4,
        OnMediaEnded = 5,
        OnMediaFailed = 6,
        OnPositionSeeked = 7,
        OnBuffering = 8,
        OnAyaStart = 9,
        OnAyaEnd = 10,
        NoEvent = -1

    }
}
