using Microsoft.Extensions.Configuration;
using CommunityToolkit.Maui;
using MetroLog.MicrosoftExtensions;
using MetroLog;
using Quran.Domain.Interfaces;
using Quran.Domain.Services;
using quranRCL.Shared;
using QuranMauiApp.Shared;
using QuranMauiApp.Shared.AudioPlayer;
using MudBlazor.Services;
using quranRCL;

namespace QuranMauiApp;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkitMediaElement()
            .UseMauiBlazorMediaElement()

            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
            });

        builder.Services.AddMauiBlazorWebView();
        builder.Services.AddMudServices();

        builder.Services.AddSingleton<ISettingsService, QuranMauiApp.Shared.Services.SettingsService>();
        builder.Services.AddSingleton<ISettingsSerialService, SettingsSerialService>();
        builder.Services.AddSingleton<ISearchService, SearchService>();
        builder.Services.AddSingleton<IDataContextService, NoneService>();
        builder.Services.AddSingleton<IAlertService, AlertService>();
#if DEBUG
        builder.Services.AddBlazorWebViewDeveloperTools();
#endif

        builder.Logging.AddInMemoryLogger(
                options =>
                {
                    options.MaxLines = 1024;
                    options.MinLevel = Microsoft.Extensions.Logging.LogLevel.Debug;
                    options.MaxLevel = Microsoft.Extensions.Logging.LogLevel.Critical;
                })
                .AddStreamingFileLogger(options =>
                {
                    // minimum logging level
                    options.MinLevel = Microsoft.Extensions.Logging.LogLevel.Information;
                    // maximum logging level
                    options.MaxLevel = Microsoft.Extensions.Logging.LogLevel.Critical;
                });

        return builder.Build();
    }
}
