/*
 * Contract for a stored bookmark: title, update time, word id and preview.
 */
namespace Quran.Application.Shared.Common.Interfaces;

using System;

public interface IMark
{
    int MarkId { get; set; }
    string Title { get; set; }
    DateTime DateUpdate { get; set; }
    int WordID { get; set; }
    string WordsPreview { get; set; }
}
