/*
 * Identifies which printed mushaf edition the data follows.
 */
namespace Quran.Domain.Enums;

public enum MushafTypeEnum
{
    Almadinah = 0, //مصحف المدينة
    Mohammedi = 1,
}
