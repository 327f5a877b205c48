/*
 * Contract for a recitor with name, description and folder.
 */
namespace Quran.Application.Shared.Common.Interfaces;

public interface IRecitorDTO
{
    int RecitorId { get; set; }
    string Name { get; set; }
    string Description { get; set; }
    string Folder { get; set; }
}
