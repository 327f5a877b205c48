/*
 * Maps a row of the Ayas table for sqlite-net, linking an aya number to its sura, its page, its
 * text row and its position row.
 */
using System.ComponentModel.DataAnnotations;
using SQLite;

namespace QuranMauiApp.Models
{
    [Table("Ayas")]
    public class AyaDTOdb
    {
        [PrimaryKey]
        public int AyaId { get; set; }

        [Required]
        public int AyaNum { get; set; }
        
        public int SuraNum { get; set; }

        public int AyaTxtId { get; set; }
        

        public int AyaPositionID { get; set; }

        [Required]
        public int SuraID { get; set; }

        [Required]
        public int QuranPageID { get; set; }
    }
}
