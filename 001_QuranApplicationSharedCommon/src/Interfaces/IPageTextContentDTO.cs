/*
 * Contract for one page's text content within a given mushaf.
 */
namespace Quran.Application.Shared.Common.Interfaces;

public interface IPageTextContentDTO
{
    int PageId { get; set; }
    string Content { get; set; }
    int MushafId { get; set; }
    int PageNum { get; set; }
}
