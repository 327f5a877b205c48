/*
 * Mutable playlist entry that links a file and its source to a verse and a reciter.
 */
using Quran.Application.Shared.Common.Interfaces;
using System;

namespace quranRCL.Shared.AudioPlayer
{
    public class PlaylistItem : IPlaylistItem
    {
        public  int Id { get; set; }
        public  String Title { get; set; }
        public  String File { get; set; }
        public String FileSrc{ get; set; }
        public  int AyaId { get; set; }
        public  int RecitorId { get; set; }
        public  TimeSpan Duration { get; set; }

        /// <summary>
        /// Duration is not set here, so it stays TimeSpan.Zero until assigned.
        /// </summary>
        public PlaylistItem(int id, String title, String file, String fileSrc, int ayaId, int recitorId)
        {
            Id = id;
            Title = title;
            File = file;
            AyaId = ayaId;
            RecitorId = recitorId;
            FileSrc = fileSrc;
        }
    }
}
