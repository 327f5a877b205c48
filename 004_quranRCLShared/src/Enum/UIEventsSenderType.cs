/*
 * Identifies which list item or action raised a UI event.
 */
using System;

namespace quranRCL.Shared.Enum
{
    public enum UIEventsSenderType
    {
        SuraListItem,
        PageListItem,
        AhzabListItem,
        SaveMarkListItem,
        GoMarkListItem,
        GoToAya
    }
}
