/*
 * Routes audio-player UI actions to the QuranAudioPlayer given to InitUIEventsHandler, which must
 * be called first, since the field is unset until then. Each action is acted on only when the
 * event type is Click; any other event type, or an action without a case, does nothing.
 */
using Microsoft.AspNetCore.Components;
using Quran.Application.Shared.Common.Interfaces;
using System;

namespace quranRCL.Shared.AudioPlayer
{
    public class AudioPlayerUIEventsHandler : IAudioPlayerUIEventsHandler
    {
        /// <summary>
        /// Set only by InitUIEventsHandler; each handled action calls a method on it.
        /// </summary>
        private QuranAudioPlayer quranAudioPlayer;
        public void InitUIEventsHandler(QuranAudioPlayer _quranAudioPlayer)
        {
            quranAudioPlayer = _quranAudioPlayer;
        }

        /// <summary>
        /// dataObject and args are not read; only action and eventType choose what happens.
        /// </summary>
        public void OnEventRaised(AudioPlayerUIActions action, object dataObject, Enum.UIEventType eventType, EventArgs args)
        {
            switch (action)
            {
                case AudioPlayerUIActions.Play:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        // Starts playback with null and zero arguments, leaving the choice of what
                        // to play to QuranAudioPlayer.
                        quranAudioPlayer.Play(null, null, 0, 0);
                    }
                    break;
                case AudioPlayerUIActions.SkipToSelectedAya:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.SkipToSelectedAya();
                    }
                    break;
                case AudioPlayerUIActions.SkipToFirstVisibleAya:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.SkipToFirstVisibleAya();
                    }
                    break;
                case AudioPlayerUIActions.Pause:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.Pause();
                    }
                    break;
                case AudioPlayerUIActions.Stop:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.Stop();
                    }
                    break;
                // Track navigation is done per verse: next and previous track map to skipping to
                // the next or previous verse.
                case AudioPlayerUIActions.PlayNextTrack:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.SkipToNextAya();
                    }
                    break;
                case AudioPlayerUIActions.PlayPreviousTrack:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.SkipToPreviousAya();
                    }
                    break;
                case AudioPlayerUIActions.FastRewind:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.FastRewind();
                    }
                    break;
                case AudioPlayerUIActions.FastForward:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.FastForward();
                    }
                    break;
                // Repeat is triggered once per click; no state is kept here between clicks.
                case AudioPlayerUIActions.RepeatCurrentAya:
                    if (eventType == Enum.UIEventType.Click)
                    {
                        quranAudioPlayer.RepeatCurrentAya();
                    }
                    break;
            }
        }
    }
}
