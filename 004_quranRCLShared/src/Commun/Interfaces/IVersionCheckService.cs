/*
 * Describes the latest version data for a platform, and a service that fetches it, tells whether
 * the app is a mobile app and runs an update check that takes a MudBlazor snackbar.
 */
using MudBlazor;
using System.Threading.Tasks;

namespace quranRCL.Shared.Commun.Interfaces
{
    public interface IVersionInfo
    {
        string Platform { get; set; }
        int VersionCode { get; set; }
        string VersionName { get; set; }
        string DownloadUrl { get; set; }
        /// <summary>
        /// Null when no minimum SDK version is given.
        /// </summary>
        int? MinSupportedSDKVersion { get; set; }
        string Message { get; set; }
    }
    public interface IVersionCheckService
    {
        Task<IVersionInfo> GetLatestVersionAsync();
        Task<bool> IsMobileApp();
        Task<IVersionInfo> CheckLatestVersionAsync(ISnackbar snackbar, bool fromUserAction);
    }
}
