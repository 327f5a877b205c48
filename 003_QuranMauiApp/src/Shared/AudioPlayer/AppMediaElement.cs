/*
 * Plain data holders for audio playback. One wraps a media element, one describes a requested
 * playback action with its source, aya time range, index and volume, and one reports a media event
 * with its position.
 */
using CommunityToolkit.Maui.Core;
using quranRCL.Shared.AudioPlayer;

namespace QuranMauiApp.Shared.AudioPlayer
{
    public class AppMediaElement
    {
        public IMediaElement MediaElement { get; set; }
    }
    public class AudioAction
    {
        public string Action { get; set; }
        public string Src { get; set; }
        public TimeSpan AyaTimeEnd { get; set; }
        public int Index { get; set; }
        public int AyaId { get; set; }
        public TimeSpan AyaTimeStart { get; set; }
        public double Volume { get; set; }

    }


    public class AudioEvent
    {
        /// <summary>
        /// Pairs a media event with the aya id and index it concerns.
        /// </summary>
        public MediaEvent Event { get; set; }
        public int AyaId { get; set; }
        public TimeSpan Position { get; set; }
        public int Index { get; set; }

    }
}
