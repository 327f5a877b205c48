namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;
/// <summary>
/// اي القرآن
/// Has the full IAyaDTO shape, so a search hit can be passed wherever a plain verse is
/// expected.
/// </summary>
public class AyaSearchResultDTO : IAyaSearchResultDTO, IAyaDTO
{
    public int AyaId { get; set; }
    public int AyaNum { get; set; }
    public int SuraNum { get; set; }
    public int WordId { get; set; }
    public int PageNum { get; set; }
    public string AyaContent { get; set; }
    public string SuraTitle { get; set; }
    public int Order { get; set; }
    /// <summary>
    /// AyaTxt is a separate member from AyaContent, so both can be filled for one hit.
    /// </summary>
    public string AyaTxt { get; set; }
}
