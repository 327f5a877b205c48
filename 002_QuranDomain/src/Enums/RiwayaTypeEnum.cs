/*
 * Identifies the riwaya, either Warsh from Nafi or Hafs from Asim.
 */
namespace Quran.Domain.Enums;

public enum RiwayaTypeEnum
{
    WarshNafie = 0,
    HafsAssim = 1,
}
