using Microsoft.Extensions.Configuration;
using MudBlazor;
using quranRCL.Shared.Commun.Interfaces;
using QuranMauiApp.Models;
using System.Net.Http.Json;

namespace QuranMauiApp.Services;

/// <summary>
/// Compares the installed version of this platform, from MauiAppSettings.VersionInfo, with the
/// latest one read from LastVersionCheckUrl (a JSON array of VersionInfo, one per platform).
/// </summary>
public class VersionCheckService : IVersionCheckService
{
    private readonly MauiAppSettings settings;
    private readonly HttpClient httpClient = new HttpClient();

    public VersionCheckService(IConfiguration configuration)
    {
        settings = configuration.GetRequiredSection("MauiAppSettings").Get<MauiAppSettings>();
    }

    private static string Platform => DeviceInfo.Platform.ToString();

    public async Task<IVersionInfo> GetLatestVersionAsync()
    {
        var versions = await httpClient.GetFromJsonAsync<VersionInfo[]>(settings.LastVersionCheckUrl);
        return versions?.FirstOrDefault(z => z.Platform == Platform);
    }

    public Task<bool> IsMobileApp()
    {
        return Task.FromResult(DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS);
    }

    /// <summary>
    /// Returns the latest version when it is newer than the installed one and this device's
    /// system version is not below its MinSupportedSDKVersion, else null.
    /// </summary>
    public async Task<IVersionInfo> CheckLatestVersionAsync(ISnackbar snackbar, bool fromUserAction)
    {
        var latest = await GetLatestVersionAsync();
        var installed = settings.VersionInfo?.FirstOrDefault(z => z.Platform == Platform);
        bool supported = latest?.MinSupportedSDKVersion == null || DeviceInfo.Version.Major >= latest.MinSupportedSDKVersion;
        if (latest != null && supported && latest.VersionCode > (installed?.VersionCode ?? 0))
        {
            snackbar.Add("يتوفر إصدار جديد: " + latest.VersionName, Severity.Info);
            return latest;
        }
        if (fromUserAction)
        {
            snackbar.Add("التطبيق محدث.", Severity.Success);
        }
        return null;
    }
}
