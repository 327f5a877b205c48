/*
 * Audio file entry for a verse, adding RecitorName beyond the interface.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;
public class AudioFileDTO : IAudioFileDTO
{
    public string FileName { get; set; }
    public int AyaTxtId { get; set; }
    public string RecitorName { get; set; }
}
