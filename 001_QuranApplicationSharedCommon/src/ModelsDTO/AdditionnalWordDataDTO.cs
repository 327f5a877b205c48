/*
 * Concrete word extra data: part and hizb numbers and sura title for a word id.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
public class AdditionnalWordDataDTO : IAdditionnalWordDataDTO
{
    public int WordId { get; set; }
    public int PartShortNum { get; set; }
    public int HizbNum { get; set; }
    public string SuratTitle { get; set; }
}
