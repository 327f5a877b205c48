/*
 * Concrete bookmark for display, with sura title, verse number and page alongside the stored
 * title, preview, date and word id.
 */
using System;
using Quran.Application.Shared.Common.Interfaces;

namespace Quran.Application.Shared.Common.ModelsDTO;

public class MarkDTO : IMarkDTO
{
    public int MarkId { get; set; }
    public string Title { get; set; }
    public string WordsPreview { get; set; }
    public string SuraTitle { get; set; }
    public int AyaNum { get; set; }
    public int PageNum { get; set; }
    public DateTime DateUpdate { get; set; }
    public int WordID { get; set; }
}
