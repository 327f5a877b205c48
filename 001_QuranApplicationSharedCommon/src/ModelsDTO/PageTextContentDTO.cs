/*
 * Concrete page text content for one page number in a mushaf.
 */
namespace Quran.Application.Shared.Common.ModelsDTO
{
    using Quran.Application.Shared.Common.Interfaces;

    public class PageTextContentDTO:IPageTextContentDTO
    {
        public int PageId { get; set; }
        public string Content { get; set; }
        public int MushafId { get; set; }
        public int PageNum { get; set; }
    }
}
