using Quran.Domain.Enums;
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace QuranMauiApp.Models
{
    /// <summary>
    /// Reference row of one of the 114 suras: its number, title and type.
    /// </summary>
    [Table("SuraBases")]
    public class SuraBaseDTOdb
    {
        [PrimaryKey]
        public int SuraNum { get; set; }
        [Required]
        public string Title { get; set; }
        public SuraTypeEnum SuraType { get; set; }
    }
}
