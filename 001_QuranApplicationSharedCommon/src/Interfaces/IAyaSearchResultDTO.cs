/*
 * Contract for a verse search hit: the IAyaDTO members plus AyaTxt, declared separately rather
 * than inherited from IAyaDTO.
 */
using Quran.Application.Shared.Common.ModelsDTO;

namespace Quran.Application.Shared.Common.Interfaces;
public interface IAyaSearchResultDTO
{
    string AyaTxt { get; set; }
    int AyaId { get; set; }
    int AyaNum { get; set; }
    int SuraNum { get; set; }
    int WordId { get; set; }
    int PageNum { get; set; }
    string AyaContent { get; set; }
    string SuraTitle { get; set; }
    int Order { get; set; }
}
