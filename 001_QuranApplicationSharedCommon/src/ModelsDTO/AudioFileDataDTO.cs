/*
 * Concrete per-part audio data: verse timing list, recitor id, duration string and part number.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using System.Collections.Generic;
public class AudioFileDataDTO : IAudioFileDataDTO
{
    public List<AyaAudioDTO> AyaAudioDTOList { get; set; }
    public int RecitorId { get; set; }
    public string TrackDuration { get; set; }
    public int PartNum { get; set; }
}
