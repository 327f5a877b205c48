/*
 * Reports one queued file's index, name and new download status.
 */
namespace quranRCL.Shared.DownloadManager
{
    public class DownloadEventArgs
    {
        public int Index { get; set; }
        public string FileName { get; set; }
        public DownloadStatut Statut { get; set; }
    }
}
