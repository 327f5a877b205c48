/*
 * Entity for one ordered token on a page, linked to its page, aya and mushaf.
 */
using Quran.Domain.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Quran.Domain.Entities;

public class Word
{

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int WordId { get; set; }

    [Required]
    public string ContentTxt { get; set; }

    /// <summary>
    /// The renderers read this as the sura number for title words, the part number for Part words
    /// and the aya number for AyaNum words.
    /// </summary>
    public string AdditionalContent { get; set; }

    [Required]
    public WordTypeEnum WordType { get; set; }

    [Required]
    public int OrderNum { get; set; }

    [Required]
    public QuranPage Page { get; set; }

    [Required]
    public Aya Aya { get; set; }

    [Required]
    public Mushaf Mushaf { get; set; }

}
