/*
 * Commands to hide or show the bottom menu or its contextual variant.
 */
using System;

namespace quranRCL.Shared.Enum
{
    public enum BottomMenuAction
    {
        hideBottomMenu,
        showBottomMenu,
        hideContextualBottomMenu,
        showContextualBottomMenu
    }
}
