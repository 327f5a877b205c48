/*
 * Selects the aya numbering convention, either last Madani or Kufi.
 */
namespace Quran.Domain.Enums;

public enum NumberingTypeEnum
{
    LastMadanyNumbering = 0,
    KoufiNumbering = 1,
}
