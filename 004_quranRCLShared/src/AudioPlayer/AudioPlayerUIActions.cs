using System;

namespace quranRCL.Shared.AudioPlayer
{
    /// <summary>
    /// Player commands raised by the audio menus and dispatched by AudioPlayerUIEventsHandler.
    /// </summary>
    public enum AudioPlayerUIActions
    {
        Play,
        SkipToSelectedAya,
        SkipToFirstVisibleAya,
        Pause,
        Stop,
        PlayNextTrack,
        PlayPreviousTrack,
        FastRewind,
        FastForward,
        RepeatCurrentAya
    }
}
