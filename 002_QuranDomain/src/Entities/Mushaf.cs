namespace Quran.Domain.Entities;

/// <summary>
/// Database entity named by the other entities; no code reads its members.
/// </summary>
public class Mushaf
{
}
