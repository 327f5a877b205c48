/*
 * Concrete mushaf description with identity and version fields, riwaya and numbering enums, and
 * page count; it implements IMushafDTO member for member.
 */
namespace Quran.Application.Shared.Common.ModelsDTO;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Domain.Enums;
using System;

public class MushafDTO:IMushafDTO
{
    public int MushafId { get; set; }
    public string VersionName { get; set; }
    public DateTime UpdateDate { get; set; }
    public string Description { get; set; }
    public string MushafUniqueName { get; set; }
    public string Name { get; set; }
    public RiwayaTypeEnum Riwaya { get; set; }
    public NumberingTypeEnum Numbering { get; set; }
    public int PagesCount { get; set; }
}
