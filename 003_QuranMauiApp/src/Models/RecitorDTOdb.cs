using SQLite;
using System.ComponentModel.DataAnnotations;

namespace QuranMauiApp.Models
{
    /// <summary>
    /// A recitor; Name is also the folder of the recitor's audio files under AudioBaseUrl.
    /// </summary>
    [Table("Recitors")]
    public class RecitorDTOdb
    {
        [PrimaryKey]
        public int RecitorId { get; set; }
        [Required]
        public string Name { get; set; }
        public string Description { get; set; }
        public string Folder { get; set; }
    }
}
