/*
 * Titles of the list tabs, numbered from zero in declaration order.
 */
using System;

namespace quranRCL.Shared.Enum
{
    public enum UIListTabTitles
    {
        Surat,
        Ahzab,
        Pages,
        Search
    }
}
