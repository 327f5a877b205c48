namespace quranRCL.Shared.Models
{
    using global::quranRCL.Shared.Commun.Interfaces;
    using System;

    /// <summary>
    /// StorableObject.
    /// </summary>
    public class StorableObject : IStorableObject
    {
        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets dateUpdate.
        /// </summary>
        public DateTime DateUpdate { get; set; }

        /// <summary>
        /// Gets or sets ExtraObjJson.
        /// </summary>
        public string ExtraObjJson { get; set; }
    }
}
