/*
 * Entity for one numbered page holding its words and mushaf images; the page renderers iterate
 * Words in collection order.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Quran.Domain.Entities;

public class QuranPage
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int QuranPageID { get; set; }

    [Required]
    public int PageNum { get; set; }

    public ICollection<Word>? Words { get; set; }
    public ICollection<MushafImage>? MushafImages { get; set; }

}
