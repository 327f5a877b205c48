/*
 * Maps the QuranPageContent table for sqlite-net: one text content row per Quran page, keyed by
 * QuranPageID.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace QuranMauiApp.Models
{
    [Table("QuranPageContent")]
    public class QuranPageContentDTOdb
    {
        [PrimaryKey]
        public int QuranPageID { get; set; }

        [Required]
        public string ContentTxt { get; set; }
    }
}
