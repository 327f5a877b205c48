namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;

/// <summary>
/// اي القرآن
/// Carries a verse with its chapter, page and first word; the same members appear again on
/// AyaSearchResultDTO.
/// </summary>
public class AyaDTO : IAyaDTO
{
    public int AyaId { get; set; }
    public int AyaNum { get; set; }
    public int SuraNum { get; set; }
    public int WordId { get; set; }
    public int PageNum { get; set; }
    public string AyaContent { get; set; }
    public string SuraTitle { get; set; }
    public int Order { get; set; }
}
