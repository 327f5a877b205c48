/*
 * Contract for a word's location summary: preview, sura, verse number, page and global part
 * number.
 */
namespace Quran.Application.Shared.Common.Interfaces;
public interface IWordInfoDTO
{
    int WordID { get; set; }
    string WordsPreview { get; set; }
    string SuraTitle { get; set; }
    int AyaNum { get; set; }
    int PageNum { get; set; }
    int GlobalPartNum { get; set; }
}
