using System.ComponentModel.DataAnnotations;

namespace Quran.Domain.Entities;

/// <summary>
/// The searchable plain text of an aya; only its id is read.
/// </summary>
public class AyaTxt
{
    [Key]
    public int AyaTxtId { get; set; }
}
