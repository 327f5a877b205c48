/*
 * Contract for a sura: ids, title and info text, number, type enum, page and verse count.
 */
using Quran.Application.Shared.Common.ModelsDTO;
using Quran.Domain.Enums;

namespace Quran.Application.Shared.Common.Interfaces;
public interface ISuraDTO
{
    int SuraId { get; set; }
    int WordId { get; set; }
    string SuraTitle { get; set; }
    string SuraInfoTxt { get; set; }
    int SuraNum { get; set; }
    SuraTypeEnum SuraType { get; set; }
    int PageNum { get; set; }
    int AyatCount { get; set; }
}
