/*
 * The two actions a marks button can take: go to a mark or save one.
 */
using System;

namespace quranRCL.Shared.Enum
{
    public enum MarksBtnAction
    {
        go,
        save
    }
}
