/*
 * Event data that carries two verse audio timings, AyaAudio and LastAyaAudio, to handlers.
 */
using Quran.Application.Shared.Common.Interfaces;
using System;

namespace quranRCL.Shared.AudioPlayer
{
    public class AyaAudioEventArgs : EventArgs
    {
        public IAyaAudioDTO AyaAudio { get; set; }
        public IAyaAudioDTO LastAyaAudio { get; set; }
    }
}
