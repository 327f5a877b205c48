/*
 * Maps the Suras table for sqlite-net. Each row links a sura title to a SuraBases number and a
 * QuranPages row, and SuraId is auto-incremented on insert.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;


namespace QuranMauiApp.Models
{
    [Table("Suras")]
    public class SuraDTOdb
    {
        [PrimaryKey, AutoIncrement]
        [Column("SuraId")]
        public int SuraId { get; set; }

        [Required]
        public string SuraTitle { get; set; }

        [Required]
        public int SuraBaseSuraNum { get; set; }

        [Required]
        public int QuranPageID { get; set; }
    }
    
}
