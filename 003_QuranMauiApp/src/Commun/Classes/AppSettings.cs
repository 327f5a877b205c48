using Microsoft.Extensions.Logging;
using Quran.Domain.Commun.Classes;

namespace QuranMauiApp.Commun.Classes;

/// <summary>
/// The app's own stored values; CurrentDBVersion names the edition database installed in local
/// app data, empty until the first install.
/// </summary>
public class AppSettings : SettingsAbstract
{
    public AppSettings(ILogger<SettingsAbstract> logger) : base(logger)
    {
    }

    protected override string FileName => "AppSettings.json";

    protected override void SeedInitialData()
    {
        Data.Add("CurrentDBVersion", "");
    }
}
