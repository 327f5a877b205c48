/*
 * Holds app settings: the current database version, the audio and version-check URLs, and the
 * per-platform release entries.
 */
namespace QuranMauiApp.Models
{
    public class MauiAppSettings
    {
        public string CurrentDBVersion { get; set; }

        public string AudioBaseUrl { get; set; }
        public string LastVersionCheckUrl { get; set; }

        public VersionInfo[] VersionInfo { get; set; }
    }
}
