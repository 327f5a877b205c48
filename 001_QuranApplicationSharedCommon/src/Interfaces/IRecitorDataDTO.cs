/*
 * Contract pairing a recitor id and source string with its list of audio files.
 */
namespace Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.ModelsDTO;
using System.Collections.Generic;
public interface IRecitorDataDTO
{
    int RecitorId { get; set; }
    string Src { get; set; }
    List<AudioFileDTO> AudioFileDTOList { get; set; }
}
