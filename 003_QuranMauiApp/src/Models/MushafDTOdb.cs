using Quran.Domain.Enums;
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace QuranMauiApp.Models
{
    /// <summary>
    /// One edition of the mushaf; the page count is not stored, MushafRepository counts it.
    /// </summary>
    [Table("Mushafs")]
    public class MushafDTOdb
    {
        [PrimaryKey]
        public int MushafId { get; set; }
        public string VersionName { get; set; }
        public DateTime UpdateDate { get; set; }
        public string Description { get; set; }
        public string MushafUniqueName { get; set; }
        [Required]
        public string Name { get; set; }
        public RiwayaTypeEnum Riwaya { get; set; }
        public NumberingTypeEnum Numbering { get; set; }
    }
}
