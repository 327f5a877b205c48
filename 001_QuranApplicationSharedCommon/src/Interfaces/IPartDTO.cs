/*
 * Contract for a part entry: word id and text, page, preview, title, and part and hizb numbers.
 */
namespace Quran.Application.Shared.Common.Interfaces;
public interface IPartDTO
{
    int WordId { get; set; }
    string ContentTxt { get; set; }
    string AdditionalContent { get; set; }
    int PageNum { get; set; }
    string WordsPreview { get; set; }
    string PartTitle { get; set; }
    int PartShortNum { get; set; }
    int HizbNum { get; set; }
}
