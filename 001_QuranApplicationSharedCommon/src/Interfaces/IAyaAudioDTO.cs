/*
 * Contract for one verse's timing in a recitor's audio file, with start and end held as long
 * values.
 */
namespace Quran.Application.Shared.Common.Interfaces;
public interface IAyaAudioDTO
{
    int AyaAudioId { get; set; }
    int AyaTxtId { get; set; }
    int RecitorId { get; set; }
    long TimeStart { get; set; }
    long TimeEnd { get; set; }
    string FileTitle { get; set; }
    int PageNum { get; set; }
}
