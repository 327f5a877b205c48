/*
 * Contract for a single word on a mushaf page: text, extra content, type enum, order, page and
 * verse links.
 */
namespace Quran.Application.Shared.Common.Interfaces;

using Quran.Domain.Enums;

public interface IWordDTO
{
    int WordId { get; set; }
    string ContentTxt { get; set; }
    string AdditionalContent { get; set; }
    WordTypeEnum WordType { get; set; }
    int OrderNum { get; set; }
    int PageQuranPageID { get; set; }
    int PageNum { get; set; }
    int AyaId { get; set; }
    int AyaTxtId { get; set; }
    int MushafId { get; set; }

}
