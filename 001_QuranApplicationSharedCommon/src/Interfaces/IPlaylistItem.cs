/*
 * Contract for one playlist track: ids, title, file name and source, verse, recitor and duration.
 */
namespace Quran.Application.Shared.Common.Interfaces;
using System;
public interface IPlaylistItem
{
    int Id { get; set; }
    string Title { get; set; }
    string File { get; set; }
    string FileSrc { get; set; }
    int AyaId { get; set; }
    int RecitorId { get; set; }
    TimeSpan Duration { get; set; }

}
