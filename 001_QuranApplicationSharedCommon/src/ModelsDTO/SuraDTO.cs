using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Enums;

namespace Quran.Application.Shared.Common.ModelsDTO;

/// <summary>
/// اسم السورة
/// Describes a chapter, where it starts by word and page, and its verse count.
/// </summary>
public class SuraDTO : ISuraDTO
{
    public int SuraId { get; set; }
    public int WordId { get; set; }
    public string SuraTitle { get; set; }
    public string SuraInfoTxt { get; set; }
    public int SuraNum { get; set; }
    /// <summary>
    /// SuraType is an enum from the domain layer, not a stored string.
    /// </summary>
    public SuraTypeEnum SuraType { get; set; }
    public int PageNum { get; set; }
    public int AyatCount { get; set; }
}
