/*
 * Contract for a bookmark as displayed, adding sura title, verse number and page to the members of
 * IMark.
 */
namespace Quran.Application.Shared.Common.Interfaces;

using System;

public interface IMarkDTO
{
    int MarkId { get; set; }
    string Title { get; set; }
    string WordsPreview { get; set; }
    string SuraTitle { get; set; }
    int AyaNum { get; set; }
    int PageNum { get; set; }
    DateTime DateUpdate { get; set; }
    int WordID { get; set; }
}
