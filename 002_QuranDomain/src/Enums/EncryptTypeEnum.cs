/*
 * Marks whether stored content is plain or uses the standard encryption.
 */
namespace Quran.Domain.Enums;

public enum EncryptTypeEnum
{
    NotCrypted = 0,
    CryptedStandard = 1,
}
