/*
 * Download outcomes and states, with explicit integer codes from 0 to 4.
 */
namespace quranRCL.Shared.DownloadManager
{
    public enum DownloadStatut
    {
        error = 0,
        downloaded = 1,        
        cancelled=2,
        pending=3,
        closed = 4
    }
}
