/*
 * Kinds of user gesture: single click, long click and double click.
 */
using System;

namespace quranRCL.Shared.Enum
{
    public enum UIEventType
    {
        Click,
        LongClick,
        DblClick
    }
}
