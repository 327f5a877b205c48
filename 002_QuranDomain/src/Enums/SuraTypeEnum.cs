/*
 * Classifies a sura as either Meccan or Medinan.
 */
namespace Quran.Domain.Enums;

public enum SuraTypeEnum
{
    Makiya = 0,
    Madaniya = 1,
}
