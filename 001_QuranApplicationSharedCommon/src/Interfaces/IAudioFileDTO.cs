/*
 * Contract linking an audio file name to a verse text id.
 */
namespace Quran.Application.Shared.Common.Interfaces;
public interface IAudioFileDTO
{
    string FileName { get; set; }
    int AyaTxtId { get; set; }
}
