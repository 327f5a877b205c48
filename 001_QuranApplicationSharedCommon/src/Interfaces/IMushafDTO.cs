/*
 * Contract describing a mushaf edition: ids and names, version and update date, riwaya and
 * numbering enums, and its page count.
 */
using Quran.Domain.Enums;
using System;

namespace Quran.Application.Shared.Common.Interfaces;

public interface IMushafDTO
{
    int MushafId { get; set; }
    string VersionName { get; set; }
    DateTime UpdateDate { get; set; }
    string Description { get; set; }
    string MushafUniqueName { get; set; }
    string Name { get; set; }
    RiwayaTypeEnum Riwaya { get; set; }
    NumberingTypeEnum Numbering { get; set; }
    int PagesCount { get; set; }
}
