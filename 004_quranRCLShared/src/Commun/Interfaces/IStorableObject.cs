/*
 * Common shape for stored items: an id, a title, an update time and extra data held as a JSON
 * string.
 */
using System;

namespace quranRCL.Shared.Commun.Interfaces
{
    public interface IStorableObject
    {
        int Id { get; set; }
        string Title { get; set; }
        DateTime DateUpdate { get; set; }
        string ExtraObjJson { get; set; }

    }
}
