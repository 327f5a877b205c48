using System.ComponentModel.DataAnnotations;
using Quran.Domain.Enums;
using SQLite;

namespace QuranMauiApp.Models
{
    /// <summary>
    /// ContentTxt is stored encrypted and is decrypted after querying.
    /// </summary>
    [Table("Words")]
    public class WordDTOdb
    {
        [PrimaryKey]
        public int WordId { get; set; }
        [Required]
        public string ContentTxt { get; set; }
        /// <summary>
        /// For part markers this holds the encrypted global part number, decrypted before it is
        /// parsed.
        /// </summary>
        public string? AdditionalContent { get; set; }
        [Required]
        public WordTypeEnum WordType { get; set; }
        /// <summary>
        /// A value of 1 marks the first word of an aya, which the opening preview skips.
        /// </summary>
        [Required]
        public int OrderNum { get; set; }
        [Required]
        public int PageQuranPageID { get; set; }
        [Required]
        public int AyaId { get; set; }
        [Required]
        public int MushafId { get; set; }
    }
}
