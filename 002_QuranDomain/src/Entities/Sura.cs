/*
 * Entity for a sura with a required title, base record and page, plus an optional collection of
 * its ayas.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Quran.Domain.Entities;

public class Sura
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int SuraId { get; set; }

    [Required]
    public string SuraTitle { get; set; }

    public ICollection<Aya>? Ayas { get; set; }

    [Required]
    public SuraBase SuraBase { get; set; }

    [Required]
    public QuranPage QuranPage { get; set; }

}
