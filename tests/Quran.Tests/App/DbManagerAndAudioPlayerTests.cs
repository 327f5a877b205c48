using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using QuranMauiApp.Commun.Classes;
using QuranMauiApp.Data;
using QuranMauiApp.Data.Repositories;
using QuranMauiApp.Models;
using quranRCL.Shared.AudioPlayer;
using Xunit;

namespace Quran.Tests.App;

[Collection(LocalAppDataCollection.Name)]
public class DbManagerTests
{
    /// <summary>
    /// The same stored version keeps the local file with its changes; another one replaces it
    /// with the bundled database and stores the new version.
    /// </summary>
    [Fact]
    public void DbManager_InstallsTheBundledDatabaseOnlyWhenTheVersionDiffers()
    {
        using var app = new AppData();
        Assert.Equal("1.0.0", app.Start("1.0.0").GetRequiredService<AppSettings>().GetValueOf("CurrentDBVersion"));
        app.Db.Database.Execute("DELETE FROM Recitors WHERE RecitorId = ?", 2);

        Assert.Equal(1, app.Start("1.0.0").GetRequiredService<DbManager>().Database.Table<RecitorDTOdb>().Count());
        Assert.Equal(2, app.Start("2.0.0").GetRequiredService<DbManager>().Database.Table<RecitorDTOdb>().Count());
        Assert.Equal("2.0.0", app.Start("2.0.0").GetRequiredService<AppSettings>().GetValueOf("CurrentDBVersion"));
    }

    [Fact]
    public void SaveAllQuranPagesWordsContent_StoresOneRowAPageAndRunsAgainOnlyWhenForced()
    {
        using var app = new AppData();
        var pages = new QuranPageRepository(app.Db);
        var stored = () => app.Db.Database.Table<QuranPageContentDTOdb>().ToList();

        Assert.Equal(5, pages.saveAllQuranPagesWordsContent(1));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, stored().Select(z => z.QuranPageID).Order());
        Assert.Contains("wid_50 ", stored().Single(z => z.QuranPageID == 3).ContentTxt);
        Assert.Equal(0, pages.saveAllQuranPagesWordsContent(1));
        Assert.Equal(5, pages.saveAllQuranPagesWordsContent(1, true));
        Assert.Equal(5, stored().Count);
    }
}

/// <summary>
/// The player finds an aya's file from the recitor's file list, loads that file's half-hizb part
/// (4k+1) and reads the aya's timing in it.
/// </summary>
[Collection(LocalAppDataCollection.Name)]
public class AudioPlayerManagerTests : IClassFixture<AppData>
{
    private readonly AudioPlayerManager player;

    public AudioPlayerManagerTests(AppData app)
    {
        player = new AudioPlayerManager(new Rcl.InMemoryLocalStorage(), app.Dal, NullLogger<AudioPlayerManager>.Instance);
    }

    [Theory]
    [InlineData(1, 31, "recitor1_002.wav", 14000)]
    public async Task AyaAudio_ComesFromItsFileWithItsTiming(int recitorId, int ayaId, string file, long timeStart)
    {
        await player.GetRecitorData(recitorId);

        var aya = await player.getAyaAudioDTO(1, recitorId, ayaId);

        Assert.Equal((ayaId, recitorId, file, timeStart, timeStart + 2000), (aya.AyaTxtId, aya.RecitorId, aya.FileTitle, aya.TimeStart, aya.TimeEnd));
    }

    [Fact]
    public async Task AyaAudio_IsTheRecitorsOwnWhenAnotherRecitorsFileIsLoaded()
    {
        await player.GetRecitorData(1);
        await player.GetRecitorData(2);
        await player.getAyaAudioDTO(1, 1, 5);

        Assert.Equal("recitor2_001.wav", (await player.getAyaAudioDTO(1, 2, 5)).FileTitle);
    }

    /// <summary>By index, the timing at that place in the recitor's loaded part; none before a part is loaded.</summary>
    [Fact]
    public async Task AyaAudioByIndex_IsTheTimingAtThatPlaceInTheLoadedPart()
    {
        await player.GetRecitorData(2);
        Assert.Null(await player.GetAyaAudioDataByIndex(1, 2, 0));

        await player.getAyaAudioDTO(1, 2, 5);

        var aya = await player.GetAyaAudioDataByIndex(1, 2, 2);
        Assert.Equal((3, 4000L), (aya.AyaTxtId, aya.TimeStart));
    }

    /// <summary>The next aya may sit in the next file; after the last one the player goes back to the first.</summary>
    [Theory]
    [InlineData(5, 10000, 12000, 6)]
    [InlineData(23, 0, 2000, 24)]
    [InlineData(31, 0, 2000, 1)]
    public async Task NextAya_GivesItsTimingAndId(int ayaId, int timeStart, int timeEnd, int nextAyaId)
    {
        await player.GetRecitorData(2);

        Assert.Equal((timeStart, timeEnd, nextAyaId), await player.GetNextAyaData(1, 2, ayaId));
    }
}
