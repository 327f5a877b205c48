using System;

namespace quranRCL.Shared.AudioPlayer
{
    /// <summary>
    /// Load state of an audio track, written as lowercase strings by HowlStateHelper.
    /// </summary>
    public enum HowlStateEnum
    {
        Unloaded,
        Loading,
        Loaded,
        Unknown
    }
}
