using Microsoft.Extensions.Configuration;
using CommunityToolkit.Maui;
using MetroLog.MicrosoftExtensions;
using Blazored.LocalStorage;
using Quran.Application.Shared.Common.Interfaces;
using quranRCL.Shared.AudioPlayer;
using quranRCL.Shared.Commun.Interfaces;
using quranRCL.Shared.Managers;
using QuranMauiApp.Commun.Classes;
using QuranMauiApp.Data;
using QuranMauiApp.Services;
using QuranMauiApp.Shared.AudioPlayer;
using MudBlazor.Services;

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

        builder.Configuration.AddJsonStream(typeof(App).Assembly.GetManifestResourceStream("QuranMauiApp.appsettings.json"));
        builder.Services.AddBlazoredLocalStorage();
        builder.Services.AddSingleton<AppSettings>();
        builder.Services.AddSingleton<DbManager>();
        builder.Services.AddSingleton<IQuranDALService, QuranDALService>();
        builder.Services.AddSingleton<IDownloadManager, QuranMauiApp.Shared.DownloadManager.DownloadManager>();
        builder.Services.AddSingleton<IVersionCheckService, VersionCheckService>();
        // One instance per BlazorWebView page: its components share these through the page's scope.
        builder.Services.AddScoped<IUsersSettingsManager, UsersSettingsManager>();
        builder.Services.AddScoped<IMarkManager, MarksManager>();
        builder.Services.AddScoped<IUIEventsHandler, UIEventsHandler>();
        builder.Services.AddScoped<IAudioPlayerUIEventsHandler, AudioPlayerUIEventsHandler>();
        builder.Services.AddScoped<IAudioPlayerManager, AudioPlayerManager>();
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
