/*
 * Concrete recitor record: id, name, description and folder.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;

public class RecitorDTO : IRecitorDTO
{
    public int RecitorId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Folder { get; set; }
}
