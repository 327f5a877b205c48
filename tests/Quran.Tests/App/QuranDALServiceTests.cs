/*
 * Tests the app's data services against the bundled sample database, installed into a temporary
 * LocalApplicationData folder. AppData points XDG_DATA_HOME at a new temporary folder and builds a
 * service provider with AppSettings, DbManager and QuranDALService over an in-memory
 * configuration. QuranDALServiceTests share one AppData through IClassFixture and check pages,
 * suras, parts, searches, marks and audio timings read through IQuranDALService against values
 * known from the sample data. Every class in the LocalAppData collection runs alone because the
 * environment variable is process-wide.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Quran.Application.Shared.Common.Interfaces;
using Quran.Application.Shared.Common.Models;
using Quran.Application.Shared.Common.ModelsDTO;
using QuranMauiApp.Commun.Classes;
using QuranMauiApp.Data;
using QuranMauiApp.Data.Repositories;
using Xunit;

namespace Quran.Tests.App;

/// <summary>
/// DbManager and AppSettings write to LocalApplicationData, which .NET reads from XDG_DATA_HOME on
/// Linux, a process-wide variable: these tests run alone, one after the other.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class LocalAppDataCollection
{
    /// <summary>
    /// Each [Collection] attribute must use this exact name to join the collection; a class without
    /// it could run alongside these tests and see another test's XDG_DATA_HOME.
    /// </summary>
    public const string Name = "LocalAppData";
}

/// <summary>
/// A fresh LocalApplicationData folder in which the data services are wired as MauiProgram wires
/// them; the first start installs the bundled sample database (version 1.0.0).
/// </summary>
public sealed class AppData : IDisposable
{
    /// <summary>
    /// GetRecitorData given an empty base URL builds Src under this value, e.g. recitor 2 gives
    /// AudioBaseUrl + "recitor2/".
    /// </summary>
    public const string AudioBaseUrl = "http://127.0.0.1:8765/audio/";
    /// <summary>
    /// Each AppData gets its own folder, so a test that changes its database, as the shared-title
    /// test does, leaves the class fixture's data as it was.
    /// </summary>
    public readonly string Folder = Directory.CreateTempSubdirectory("quran-app-").FullName;
    /// <summary>
    /// Saved for Dispose; if the variable was unset this is null, and setting it back to null
    /// removes it.
    /// </summary>
    private readonly string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
    /// <summary>
    /// Every provider made by Start, so that Dispose can close each one's database and not only the
    /// first.
    /// </summary>
    private readonly List<ServiceProvider> started = new();

    public AppData()
    {
        // This must come before Start, because the services write under LocalApplicationData; the
        // assert stops here if the runtime does not take that folder from XDG_DATA_HOME.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
        Assert.Equal(Folder, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        // Version 1.0.0 is what this first start stores, so a later Start("1.0.0") keeps the local
        // file and any other version replaces it.
        var services = Start("1.0.0");
        // Db and Dal belong to this first provider; providers from later Start calls have their
        // own singletons on the same folder.
        Db = services.GetRequiredService<DbManager>();
        Dal = services.GetRequiredService<IQuranDALService>();
    }

    public DbManager Db { get; }
    public IQuranDALService Dal { get; }

    /// <summary>Starts the program's data services again on this folder with the given DB version.</summary>
    public ServiceProvider Start(string dbVersion)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        // The configuration holds only these two MauiAppSettings keys: the database version to
        // compare and the audio base URL.
        services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["MauiAppSettings:CurrentDBVersion"] = dbVersion,
            ["MauiAppSettings:AudioBaseUrl"] = AudioBaseUrl,
        }).Build());
        services.AddSingleton<AppSettings>();
        services.AddSingleton<DbManager>();
        services.AddSingleton<IQuranDALService, QuranDALService>();
        var provider = services.BuildServiceProvider();
        // Resolving the DAL here builds the service graph inside Start rather than at its first
        // use in a test.
        provider.GetRequiredService<IQuranDALService>();
        started.Add(provider);
        return provider;
    }

    public void Dispose()
    {
        // The databases of all started providers are closed before their folder is removed.
        started.ForEach(z => z.GetRequiredService<DbManager>().Database.Close());
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
        // Removed recursively, together with the installed database and the settings written into
        // it.
        Directory.Delete(Folder, true);
    }
}

[Collection(LocalAppDataCollection.Name)]
public class QuranDALServiceTests : IClassFixture<AppData>
{
    private readonly AppData app;
    private IQuranDALService Dal => app.Dal;

    public QuranDALServiceTests(AppData app)
    {
        this.app = app;
    }

    [Fact]
    public async Task Pages_CountedFromTheWordsAndStoredAsTheirWordsGiveThem()
    {
        // The sample mushaf has five pages.
        Assert.Equal(5, (await Dal.GetMushafDTOAsync(1)).PagesCount);
        // Built straight from the words table through the repository on the same DbManager; both
        // DAL methods must return exactly this string.
        var fromWords = new QuranPageRepository(app.Db).GetQuranPageWordsContentByPageNum(3, 1);
        Assert.Contains("‖", fromWords);
        Assert.Equal(fromWords, await Dal.GetQuranPageArrayContentByPageNum(3, 1));
        Assert.Equal(fromWords, await Dal.GetQuranPageWordsContentByPageNum(3, 1));
    }

    [Fact]
    public async Task SuraList_GivesEachSuraItsAyatCountAndFirstPage()
    {
        // Sorted by number here because the test does not rely on the DAL's order.
        var suras = (await Dal.GetListSuraDTOAsync(1)).OrderBy(z => z.SuraNum).ToList();

        // Each entry reads number, title, ayat count, first page and type: sura 1 has 7 ayat from
        // page 2, sura 2 has 24 from page 3; mushaf 2 has no suras.
        Assert.Equal(new[] { "1 الفاتحة 7 2 Makiya", "2 البقرة 24 3 Madaniya" },
            suras.Select(z => $"{z.SuraNum} {z.SuraTitle} {z.AyatCount} {z.PageNum} {z.SuraType}"));
        Assert.Empty(await Dal.GetListSuraDTOAsync(2));
    }

    [Fact]
    public async Task PartsList_DecodesThePartMarkersIntoEighthHizbAndPreview()
    {
        var parts = await Dal.GetListPartsDTOAsync(1, 3);

        // Each entry reads AdditionalContent, PartShortNum, HizbNum and PageNum: six markers, all
        // in hizb 1, spread over pages 1 to 5.
        Assert.Equal(new[] { "0 0 1 1", "1 1 1 3", "2 2 1 4", "3 3 1 4", "4 4 1 5", "5 5 1 5" },
            parts.Select(z => $"{z.AdditionalContent} {z.PartShortNum} {z.HizbNum} {z.PageNum}"));
        Assert.Contains("ٱلرَّحِيمِ", parts[0].WordsPreview);
        Assert.Equal("الٓمٓ ذَٰلِكَ ٱلۡكِتَٰبُ", parts[1].WordsPreview);
        Assert.Equal("إِنَّ ٱلَّذِينَ كَفَرُواْ", parts[2].WordsPreview);
    }

    [Fact]
    public async Task AyaLookup_GivesThePageAndFirstWordOfTheAya()
    {
        // Only the sura and aya numbers are given: sura 2 aya 1 has id 8 because al-Fatiha's 7
        // ayat come first; it is on page 3 and its first word has id 50.
        var aya = await Dal.GetAyaDTOAsync(1, new AyaDTO { SuraNum = 2, AyaNum = 1 });

        Assert.Equal((8, 3, 50), (aya.AyaId, aya.PageNum, aya.WordId));
    }

    /// <summary>
    /// The loose search finds the words anywhere in order, even inside other words; the exact one
    /// only as whole words.
    /// </summary>
    [Theory]
    [InlineData("الذين يؤمنون", false, new[] { 10, 11, 13 })]
    [InlineData("الذين يؤمنون", true, new[] { 10, 13 })]
    public async Task TextSearch_FindsTheAyasHoldingTheWords(string words, bool exactWord, int[] ayaIds)
    {
        // The loose search also returns aya 11, where the words appear inside longer words; the
        // exact search leaves it out, and ids come in ascending order.
        var found = await Dal.GetAyatsByWordsText(1, words, exactWord);

        Assert.Equal(ayaIds, found.Select(z => z.AyaId));
        // Only the first searched word is checked to appear in the plain text.
        Assert.All(found, z => Assert.Contains(words.Split(' ')[0], z.AyaTxt));
    }

    [Fact]
    public async Task TextSearch_GivesTheAyaDecoded()
    {
        var aya = Assert.Single(await Dal.GetAyatsByWordsText(1, "رب العالمين", false));

        // AyaTxt holds the plain text and AyaContent the mushaf script with its marks; the same
        // words give nothing in mushaf 2.
        Assert.Equal(("الحمد لله رب العالمين", 2, 2, "الفاتحة"), (aya.AyaTxt, aya.AyaNum, aya.PageNum, aya.SuraTitle));
        Assert.StartsWith("ٱلۡحَمۡدُ", aya.AyaContent);
        Assert.Empty(await Dal.GetAyatsByWordsText(2, "رب العالمين", false));
    }

    /// <summary>One word is looked for inside the mushaf's words, several as whole words, any of them.</summary>
    [Theory]
    [InlineData("ٱلرَّحِيمِ", new[] { 1, 3 })]
    [InlineData("مَٰلِكِ ٱلۡعَٰلَمِينَ", new[] { 2, 4 })]
    public async Task ScriptSearch_FindsTheAyasHoldingAMushafWord(string words, int[] ayaIds)
    {
        // With one word, ayas 1 and 3 match ٱلرَّحِيمِ; with two words, each aya must hold at
        // least one of them as a whole word.
        var found = await Dal.GetAyatsByWordsContent(1, words);

        Assert.Equal(ayaIds, found.Select(z => z.AyaId));
        // AyaId equals AyaNum only because every match lies in sura 1.
        Assert.Equal(ayaIds, found.Select(z => z.AyaNum));
        Assert.All(found, z => Assert.Equal((2, "الفاتحة"), (z.PageNum, z.SuraTitle)));
        Assert.All(found, z => Assert.Contains(words.Split(' '), w => z.AyaContent.Contains(w)));
    }

    [Fact]
    public async Task MarksData_GivesEachMarkItsPreviewSuraAyaAndPage()
    {
        // A fixed date, so the test can check that DateUpdate comes back unchanged.
        var date = new DateTime(2024, 5, 1);
        var marks = new List<Mark>
        {
            new Mark { MarkId = 7, Title = "al-Baqara 2", WordID = 52, DateUpdate = date },
            new Mark { MarkId = 8, Title = "al-Fatiha 4", WordID = 19, DateUpdate = date },
        };

        var data = (await Dal.GetMarksDataByMarks(marks, 3, 1)).OrderBy(z => z.MarkId).ToList();

        // Word 52 lies in al-Baqara aya 2 on page 3, and word 19 in al-Fatiha aya 4 on page 2; the
        // preview words come from the mushaf script.
        Assert.Equal(new[]
        {
            "7 al-Baqara 2 ذَٰلِكَ ٱلۡكِتَٰبُ لَا البقرة 2 3",
            "8 al-Fatiha 4 مَٰلِكِ يَوۡمِ ٱلدِّينِ الفاتحة 4 2",
        }, data.Select(z => $"{z.MarkId} {z.Title} {z.WordsPreview} {z.SuraTitle} {z.AyaNum} {z.PageNum}"));
        Assert.All(data, z => Assert.Equal(date, z.DateUpdate));
    }

    /// <summary>A word takes the part of the nearest part marker before it; before the first one, part 0 of hizb 1.</summary>
    [Theory]
    [InlineData(2, 0, 1, "الفاتحة")]
    [InlineData(100, 2, 1, "البقرة")]
    public async Task AdditionalWordData_GivesTheWordsPartHizbAndSura(int wordId, int part, int hizb, string sura)
    {
        // Word 2 lies before the first part marker and gets part 0 of hizb 1; word 100 lies after
        // the marker of part 2.
        var data = await Dal.GetAdditionnalWordDataDTOAsync(1, wordId);

        Assert.Equal((wordId, part, hizb, sura), (data.WordId, data.PartShortNum, data.HizbNum, data.SuratTitle));
    }

    [Fact]
    public async Task Recitors_AndTheirFilesInReadingOrderUnderTheAudioBaseUrl()
    {
        Assert.Equal(new[] { "1 recitor1", "2 recitor2" }, (await Dal.GetRecitorsList()).Select(z => $"{z.RecitorId} {z.Name}"));

        // An empty base URL falls back to the configured AudioBaseUrl; the file list is keyed by
        // each file's first aya, 1 and 24.
        var data = await Dal.GetRecitorData(2, "");
        Assert.Equal((2, AppData.AudioBaseUrl + "recitor2/"), (data.RecitorId, data.Src));
        Assert.Equal(new[] { "recitor2_001.wav 1", "recitor2_002.wav 24" }, data.AudioFileDTOList.Select(z => $"{z.FileName} {z.AyaTxtId}"));
        Assert.Equal("http://127.0.0.1:1/recitor1/", (await Dal.GetRecitorData(1, "http://127.0.0.1:1/")).Src);
    }

    /// <summary>
    /// A part number gives the whole file holding its marker, from the file's first aya, with the
    /// recitor's own rows and plain times.
    /// </summary>
    [Theory]
    [InlineData(2, 3, "recitor2_001.wav", 1, 23, 4)]
    public async Task AudioFileData_GivesTheTimingsOfTheFileHoldingThePart(int recitorId, int partNum, string file, int firstAya, int lastAya, int lastPage)
    {
        // The marker of part 3 lies in recitor2_001.wav, which covers ayas 1 to 23, so all 23 rows
        // come back, not only those of the part.
        var data = await Dal.GetAudioFileDataByPartNumAndRecitor(1, recitorId, partNum);

        Assert.Equal(Enumerable.Range(firstAya, lastAya - firstAya + 1), data.AyaAudioDTOList.Select(z => z.AyaTxtId));
        Assert.All(data.AyaAudioDTOList, z => Assert.Equal((recitorId, file), (z.RecitorId, z.FileTitle)));
        // In the sample each aya lasts 2000 ms from the file's start, e.g. aya 5 runs from 8000 to
        // 10000.
        Assert.All(data.AyaAudioDTOList, z => Assert.Equal(((z.AyaTxtId - firstAya) * 2000L, (z.AyaTxtId - firstAya + 1) * 2000L), (z.TimeStart, z.TimeEnd)));
        Assert.Equal((recitorId, partNum, lastPage), (data.RecitorId, data.PartNum, data.AyaAudioDTOList.Last().PageNum));
    }

    /// <summary>Each recitor's files lie in its own folder, so two recitors may give a file the same title.</summary>
    [Fact]
    public async Task AudioFileData_IsTheRecitorsOwnWhenRecitorsShareFileTitles()
    {
        // A separate AppData, so the shared fixture keeps its titles; its Dispose sets
        // XDG_DATA_HOME back to the fixture's folder.
        using var shared = new AppData();
        // substr from position 10 drops the first nine characters, so both "recitor1_001.wav" and
        // "recitor2_001.wav" become "001.wav".
        shared.Db.Database.Execute("UPDATE AyatAudio SET FileTitle = substr(FileTitle, ?)", "recitor1_".Length + 1);

        foreach (var recitorId in new[] { 1, 2 })
        {
            var data = await shared.Dal.GetAudioFileDataByPartNumAndRecitor(1, recitorId, 1);
            // Part 1 lies in each recitor's first file, which holds 23 ayas; the rows must not mix
            // the two recitors' files.
            Assert.Equal(23, data.AyaAudioDTOList.Count);
            Assert.All(data.AyaAudioDTOList, z => Assert.Equal((recitorId, "001.wav"), (z.RecitorId, z.FileTitle)));
        }
    }
}
