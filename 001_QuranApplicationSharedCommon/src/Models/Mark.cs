using Quran.Application.Shared.Common.Interfaces;
using System;

namespace Quran.Application.Shared.Common.Models;

/// <summary>
/// العلامات
/// A stored bookmark, pointing at a word and keeping a preview of the words from there.
/// </summary>
public class Mark : IMark
{
    public int MarkId { get; set; }
    public string Title { get; set; }
    public DateTime DateUpdate { get; set; }
    public int WordID { get; set; }
    public string WordsPreview { get; set; }
}
