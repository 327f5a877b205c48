using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Quran.Domain.Entities;

/// <summary>
/// Database entity; AyaNum is counted within SuraNum, while AyaId is the global identity.
/// </summary>
public class Aya
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int AyaId { get; set; }

    [Required]
    public int AyaNum { get; set; }

    public int SuraNum { get; set; }

    public ICollection<Word>? Words { get; set; }

    //optional
    public AyaPosition? AyaPosition { get; set; }

    //Aya Searching is limited to Sura, tow suar is allowed between the search if the aya in the middle (العنكبوت ٢٩ ٤٥ - ٤٦)
    // So each aya has only one aya, the aya is unigue only it has one sura, so it should be required
    //Sura can be with no Ayat, so this relation shouldn't be required
    [Required]
    public Sura Sura { get; set; }

    public AyaTxt? AyaTxt { get; set; }

    //Aya is limited in the page, even it is on the border between two pages , so to avoid duplicate data for any aya, id is added here
    [Required]
    public QuranPage QuranPage { get; set; }
}
