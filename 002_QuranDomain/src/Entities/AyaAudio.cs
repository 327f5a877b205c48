/*
 * Entity linking an aya text and a recitor to an audio file title plus start and end time values,
 * with both links marked required.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Quran.Domain.Entities;

public class AyaAudio
{

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int AyaAudioId { get; set; }

    [Required]
    public AyaTxt? AyaTxt { get; set; }

    [Required]
    public Recitor? Recitor { get; set; }

    public long TimeStart { get; set; }

    public long TimeEnd { get; set; }

    [Required]
    public String FileTitle { get; set; }

}
