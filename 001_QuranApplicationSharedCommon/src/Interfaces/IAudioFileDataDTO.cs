/*
 * Contract grouping one recitor's per-verse audio timings for a part, with the track duration kept
 * as a string.
 */
namespace Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using System.Collections.Generic;
public interface IAudioFileDataDTO
{
    List<AyaAudioDTO> AyaAudioDTOList { get; set; }
    int RecitorId { get; set; }
    string TrackDuration { get; set; }
    int PartNum { get; set; }
}
