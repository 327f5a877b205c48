/*
 * Describes one released app version for a platform: its code, name, download URL, optional
 * minimum SDK version and a message, exposed through IVersionInfo.
 */
using quranRCL.Shared.Commun.Interfaces;

namespace QuranMauiApp.Models;

public class VersionInfo : IVersionInfo
{
    public string Platform { get; set; }
    public int VersionCode { get; set; }
    public string VersionName { get; set; }
    public string DownloadUrl { get; set; }
    public int? MinSupportedSDKVersion { get; set; }
    public string Message { get; set; }
    
}
