/*
 * Contract for a handler that is bound to a QuranAudioPlayer and then receives player UI actions
 * with their event type.
 */
using System;
using quranRCL.Shared.Enum;

namespace quranRCL.Shared.AudioPlayer
{
    public interface IAudioPlayerUIEventsHandler
    {
        void InitUIEventsHandler(QuranAudioPlayer _quranAudioPlayer);
        void OnEventRaised(AudioPlayerUIActions action, object dataObject, UIEventType eventType, EventArgs args);
    }
}
