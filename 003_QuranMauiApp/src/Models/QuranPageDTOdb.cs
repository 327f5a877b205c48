/*
 * Maps the QuranPages table, which turns a QuranPageID used by other tables into a page number.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;
namespace QuranMauiApp.Models
{     
    [Table("QuranPages")]
    public class QuranPageDTOdb
    {
        [PrimaryKey]
        public int QuranPageID { get; set; }
        [Required]
        public int PageNum { get; set;}
    }
}
