/*
 * Maps a row of the AyatAudio table for sqlite-net: one recitor's audio segment for an aya text,
 * with its file title and start and end times.
 */
using System.ComponentModel.DataAnnotations;
using SQLite ;

namespace QuranMauiApp.Models
{
    [Table("AyatAudio")]
    public class  AyaAudioDTOdb
    {
        [PrimaryKey]
        public int AyaAudioId { get; set; }
        [Required]
        public int AyaTxtId { get; set; }
        [Required]
        public int RecitorId { get; set; }
        [Required]
        public int TimeStart { get; set; }
        [Required]
        public int TimeEnd  { get; set; }
        [Required]
        public string FileTitle { get; set; }
    }
}
