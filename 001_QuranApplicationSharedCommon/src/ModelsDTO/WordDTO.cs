/*
 * Concrete word record implementing IWordDTO: text and extra content, a WordTypeEnum type, order
 * number, page id and number, verse ids and mushaf id.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Enums;

public class WordDTO:IWordDTO
{
    public int WordId { get; set; }
    public string ContentTxt { get; set; }
    public string AdditionalContent { get; set; }
    public WordTypeEnum WordType { get; set; }
    public int OrderNum { get; set; }
    public int PageQuranPageID { get; set; }
    public int PageNum { get; set; }
    public int AyaId { get; set; }
    public int AyaTxtId { get; set; }
    public int MushafId { get; set; }

}
