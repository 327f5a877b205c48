/*
 * Steps the font size and the reading speed of UsersSettingsManager to their bounds. A second
 * manager loaded from the same storage checks that the last value was kept. The pages count to
 * display follows the font size.
 */
using System.Globalization;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using quranRCL.Shared.Managers;

namespace Quran.Tests.Rcl;

/// <summary>
/// Font size, pages kept around and reading speed, through UsersSettingsManager starting
/// from the defaults it writes into an empty storage.
/// </summary>
public class UsersSettingsManagerTests
{
    /// <summary>
    /// LoadStoredValues must run first; on empty storage it seeds the defaults the tests start
    /// from.
    /// </summary>
    private static async Task<UsersSettingsManager> LoadAsync(InMemoryLocalStorage storage)
    {
        var manager = new UsersSettingsManager(storage, NullLogger<UsersSettingsManager>.Instance);
        await manager.LoadStoredValues();
        return manager;
    }

    /// <summary>
    /// The size must use a dot whatever the culture; rounding to one decimal absorbs drift from
    /// adding 0.1 again and again.
    /// </summary>
    private static double Rem(UsersSettingsManager manager)
    {
        string size = manager.GetCurrent().QuranTheme.QuranFontSize;
        Assert.EndsWith("rem", size);
        Assert.DoesNotContain(",", size);
        return Math.Round(double.Parse(size.Replace("rem", ""), CultureInfo.InvariantCulture), 1);
    }

    [Theory]
    [InlineData("fr-FR")]
    public async Task FontSteps_StayWithinBounds_SetThePagesCount_AndAreStored(string culture)
    {
        // French writes decimals with a comma, so this culture shows whether the size string
        // ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        var storage = new InMemoryLocalStorage();
        var manager = await LoadAsync(storage);
        Assert.Equal(2.0, Rem(manager));
        Assert.Equal(6, manager.GetQuranPagesCountToDisplay());

        // Each step returns the pages count of the size it started from.
        Assert.Equal(6, manager.IncreaseQuranFontForCustom());
        Assert.Equal(2.1, Rem(manager));
        for (int i = 0; i < 8; i++) manager.IncreaseQuranFontForCustom();
        // Nine more steps reach 2.9, so this tenth step returns 6 for 2.9 and moves to 3.0, where
        // the count drops to 4.
        Assert.Equal(6, manager.IncreaseQuranFontForCustom());
        Assert.Equal(3.0, Rem(manager));
        Assert.Equal(4, manager.GetQuranPagesCountToDisplay());
        // Sixty steps would pass 9.0, but the size stops at 7.0.
        for (int i = 0; i < 60; i++) manager.IncreaseQuranFontForCustom();
        Assert.Equal(7.0, Rem(manager));
        Assert.Equal(4, manager.GetQuranPagesCountToDisplay());

        Assert.Equal(4, manager.DecreaseQuranFontForCustom());
        Assert.Equal(6.9, Rem(manager));
        // The floor is 1.2, where 8 pages are kept.
        for (int i = 0; i < 60; i++) manager.DecreaseQuranFontForCustom();
        Assert.Equal(1.2, Rem(manager));
        Assert.Equal(8, manager.GetQuranPagesCountToDisplay());

        Assert.Equal(1.2, Rem(await LoadAsync(storage)));
    }

    [Fact]
    public async Task ReadingSpeed_StepsByOneBelow30_ByFiveFrom30_Between1And120_AndIsStored()
    {
        var storage = new InMemoryLocalStorage();
        var manager = await LoadAsync(storage);
        Assert.Equal(10, manager.GetReadingSpeed());

        var up = Enumerable.Range(0, 40).Select(_ => manager.IncreaseReadingSpeed()).ToList();
        Assert.Equal(new[] { 11, 12 }, up.Take(2));
        // Each call returns the new speed. The step size depends on the value before the step, so
        // 29 climbs by one to 30 and 30 climbs by five.
        Assert.Equal(new[] { 29, 30, 35, 40 }, up.Skip(18).Take(4));
        Assert.Equal(new[] { 115, 120, 120, 120 }, up.Skip(36));
        Assert.Equal(120, manager.GetCurrent().ReadingSpeed);

        var down = Enumerable.Range(0, 50).Select(_ => manager.DecreaseReadingSpeed()).ToList();
        Assert.Equal(new[] { 115, 110 }, down.Take(2));
        // Going down, 30 still takes a five step to 25, and from there steps are one.
        Assert.Equal(new[] { 35, 30, 25, 24 }, down.Skip(16).Take(4));
        Assert.Equal(new[] { 2, 1, 1 }, down.Skip(41).Take(3));
        Assert.Equal(1, down.Last());

        Assert.Equal(1, (await LoadAsync(storage)).GetReadingSpeed());
    }
}
