/*
 * Concrete recitor audio data: id, source string and a list of verse audio files.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;
using System.Collections.Generic;

public class RecitorDataDTO : IRecitorDataDTO
{
    public int RecitorId { get; set; }
    public string Src { get; set; }
    public List<AudioFileDTO> AudioFileDTOList { get; set; }
}
