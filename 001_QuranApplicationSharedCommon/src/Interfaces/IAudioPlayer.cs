/*
 * Contract for an audio player that works from a playlist and reports events through async
 * callbacks. The On properties hold the handlers. Nine of the ten have a RaiseOn method taking the
 * same arguments, and OnFailed has none. Tracks are picked by an int index, and verse-level events
 * carry a verse id together with the track index.
 */
namespace Quran.Application.Shared.Common.Interfaces;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

public interface IAudioPlayer
{
    Func<int, int, Task> OnAyaEnd { get; set; }
    Func<int, int, Task> OnAyaStart { get; set; }
    Func<Task> OnEnd { get; set; }
    Func<Task> OnLoad { get; set; }
    Func<Task> OnPause { get; set; }
    Func<Task> OnFailed { get; set; }
    Func<double, Task> OnPlay { get; set; }
    Func<Task> OnSeek { get; set; }
    Func<double, Task> OnStep { get; set; }
    Func<Task> OnStop { get; set; }

    Task CreateAudioPlayer(List<IPlaylistItem> playlist);
    Task<double> GetPosition();

    Task Next();
    Task Pause();
    Task Play(int index);
    /// <summary>
    /// Besides the track index and source, takes the current verse's start and end times and its
    /// id, which is the same set that setNextAyaData takes.
    /// </summary>
    Task PlayAt(int index, string source, int currentAyaTimeStart, int currentAyaTimeEnd, int ayaId);
    Task Previous();
    void RaiseOnAyaEnd(int id, int trackIndex);
    void RaiseOnAyaStart(int id, int trackIndex);
    void RaiseOnEnd();
    void RaiseOnLoad();
    void RaiseOnPause();
    void RaiseOnPlay(double duration);
    void RaiseOnSeek();
    void RaiseOnStep(double seek);
    void RaiseOnStop();
    Task Seek(double position);
    Task RepeatCurrent(double position);
    Task setNextAyaData(int index, int currentAyaTimeStart, int currentAyaTimeEnd, int ayaId);
    Task SkipTo(int index);
    Task Stop(int index);
    Task StopMultiple(int index);
    Task Volume(double volume);
}
