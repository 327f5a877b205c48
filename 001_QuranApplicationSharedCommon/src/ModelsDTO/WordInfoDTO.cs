/*
 * Concrete word location summary, adding an AyaTxtId that IWordInfoDTO does not declare.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;

public class WordInfoDTO : IWordInfoDTO
{
    public int WordID { get; set; }
    public string WordsPreview { get; set; }
    public string SuraTitle { get; set; }
    public int AyaNum { get; set; }
    public int AyaTxtId { get; set; }
    public int PageNum { get; set; }
    public int GlobalPartNum { get; set; }
}
