/*
 * Describes one queued file download: its index, name, source URL, start options, current status
 * and the CSS class of its wrapper.
 */
namespace quranRCL.Shared.DownloadManager
{
    public class DownloadItem
    {
        public int Index { get; set; }
        public string FileName { get; set; }
        public string FileDescription { get; set; }
        public string FileUrl { get; set; }
        public bool CancelIfFileExists { get; set; }
        public bool AutoStartDownload { get; set; }
        public DownloadStatut Statut { get; set; }
        public string CssClass { get; set; }
    }
}
