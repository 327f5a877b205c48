/*
 * Contract for extra data tied to a word id: PartShortNum, HizbNum and SuratTitle.
 */
namespace Quran.Application.Shared.Common.Interfaces;
public interface IAdditionnalWordDataDTO
{
    int WordId { get; set; }
    int PartShortNum { get; set; }

    int HizbNum { get; set; }
    string SuratTitle { get; set; }
}
