/*
 * Concrete part entry with word id, text, extra content, page, preview, title, part short number
 * and hizb number.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Entities;
public class PartDTO : IPartDTO
{
    public int WordId { get; set; }
    public string ContentTxt { get; set; }
    public string AdditionalContent { get; set; }
    public int PageNum { get; set; }
    public string WordsPreview { get; set; }
    public string PartTitle { get; set; }
    public int PartShortNum { get; set; }
    public int HizbNum { get; set; }
}
