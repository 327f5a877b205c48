/*
 * Lists the font styles available for displaying the text.
 */
namespace Quran.Domain.Enums;

public enum FontsTypeEnum
{
    Almaghribi = 0,
    Almadinah = 1,
    ArabClassic = 2,
}
