/*
 * Concrete verse audio timing: verse and recitor ids, long start and end values, file title and
 * page.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;
public class AyaAudioDTO : IAyaAudioDTO
{
    public int AyaAudioId { get; set; }
    public int AyaTxtId { get; set; }
    public int RecitorId { get; set; }
    public long TimeStart { get; set; }
    public long TimeEnd { get; set; }
    public string FileTitle { get; set; }
    public int PageNum { get; set; }

}
