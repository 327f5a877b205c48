/*
 * Runs MarksManager on the in-memory storage. A fresh load seeds four default marks with ids 1 to
 * 4, and none of them is on a page. A second manager loaded from the same storage shows what was
 * persisted.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Quran.Application.Shared.Common.ModelsDTO;
using quranRCL.Shared.Managers;

namespace Quran.Tests.Rcl;

/// <summary>
/// Bookmarks through MarksManager: ids, the marks string sent to the pages, update, rename,
/// delete, and what a later start reads back from storage.
/// </summary>
public class MarksManagerTests
{
    private const int MushafId = 1;

    /// <summary>
    /// LoadStoredValues has to run before any other call, because it reads the storage or seeds the
    /// defaults into it.
    /// </summary>
    private static async Task<MarksManager> LoadAsync(InMemoryLocalStorage storage)
    {
        var manager = new MarksManager(storage, null, NullLogger<MarksManager>.Instance);
        await manager.LoadStoredValues();
        return manager;
    }

    [Fact]
    public async Task NewMarks_TakeTheHighestIdPlusOne_OrOneInAnEmptyList()
    {
        var manager = await LoadAsync(new InMemoryLocalStorage());
        Assert.Equal(new[] { 1, 2, 3, 4 }, manager.GetMarks().Select(m => m.MarkId));

        var added = new MarkDTO { Title = "مراجعة" };
        manager.Add(added, MushafId);
        // 4 is the highest id, so the new mark gets 5, written back into the object passed in.
        Assert.Equal(5, added.MarkId);
        manager.Delete(new MarkDTO { MarkId = 2 }, MushafId);
        var next = new MarkDTO { Title = "ختم" };
        // Deleting id 2 leaves a gap that is not reused: the highest id is still 5, so this mark
        // gets 6.
        manager.Add(next, MushafId);
        Assert.Equal(6, next.MarkId);

        foreach (var mark in manager.GetMarks()) manager.Delete(new MarkDTO { MarkId = mark.MarkId }, MushafId);
        var first = new MarkDTO { Title = "أول" };
        manager.Add(first, MushafId);
        Assert.Equal(1, first.MarkId);
    }

    [Fact]
    public async Task UpdateRenameAndDelete_AreStored_AndPageMarksListOnlyTheGivenPages()
    {
        var storage = new InMemoryLocalStorage();
        var manager = await LoadAsync(storage);
        // The defaults are on no page.
        Assert.Equal("", manager.GetPageMarks(new List<int> { 1, 2, 3 }));

        await manager.Update(new MarkDTO { MarkId = 1, Title = "a", WordID = 12, PageNum = 3, SuraTitle = "الفاتحة", AyaNum = 2, WordsPreview = "الحمد لله" }, MushafId);
        await manager.Update(new MarkDTO { MarkId = 3, Title = "b;c", WordID = 40, PageNum = 5 }, MushafId);
        // Id 9 matches no mark, so this update adds nothing to any page.
        await manager.Update(new MarkDTO { MarkId = 9, Title = "x", WordID = 70, PageNum = 5 }, MushafId);
        // Each entry is the word id and the title joined by a semicolon, and entries are joined by
        // commas, so a semicolon inside a title becomes a space.
        Assert.Equal("12;a,40;b c", manager.GetPageMarks(new List<int> { 3, 4, 5 }));
        Assert.Equal("40;b c", manager.GetPageMarks(new List<int> { 5, 6 }));

        // A rename keeps the position.
        await manager.UpdateTitle(new MarkDTO { MarkId = 1, Title = "d", WordID = 99, PageNum = 9 }, MushafId);
        manager.Delete(new MarkDTO { MarkId = 3 }, MushafId);

        var reloaded = await LoadAsync(storage);
        // The rename kept word 12 on page 3, and mark 3 is deleted, so pages 5 and 9 list nothing.
        Assert.Equal("12;d", reloaded.GetPageMarks(new List<int> { 3, 5, 9 }));
        Assert.Equal(new[] { 1, 2, 4 }, reloaded.GetMarks().Select(m => m.MarkId));
        Assert.Equal(new[] { 12, 0, 0 }, reloaded.GetMarksWordsIds());
        var mark = (await reloaded.GetMarkDTOList(MushafId)).First();
        Assert.Equal(("d", "الفاتحة", 2, 3, "الحمد لله"), (mark.Title, mark.SuraTitle, mark.AyaNum, mark.PageNum, mark.WordsPreview));
    }
}
