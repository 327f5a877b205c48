using Quran.Application.Shared.Common.Models;
using Quran.Domain.Commun.Extensions;
using Quran.Domain.Utilities;
using Xunit;

namespace Quran.Tests.Domain;

public class QuranRulesTests
{
    /// <summary>
    /// The parts list and the top bar read the eighth and the hizb of a global part number; a
    /// hizb's last eighth (0) already counts as the next hizb.
    /// </summary>
    [Theory]
    [InlineData(8, 0, 2)]
    public void GlobalPartNumber_GivesItsEighthAndHizb(int part, int tomon, int hizb)
    {
        Assert.Equal(tomon, part.GetTomonNumFromGlobalPartsNumber());
        Assert.Equal(hizb, part.GetHizbNumFromGlobalPartsNumber());
    }

    /// <summary>
    /// The audio player loads one file per half hizb, starting at parts 1, 5, 9 and so on; a
    /// number below the first part gives part 1.
    /// </summary>
    [Theory]
    [InlineData(8, 5)]
    [InlineData(-7, 1)]
    public void GlobalPartNumber_GivesTheFirstPartOfItsHalfHizb(int part, int nisfPart)
    {
        Assert.Equal(nisfPart, part.GetNisfPartNumFromGlobalPartsNumber());
    }

    [Theory]
    [InlineData(0, "ثمن 8/8 ")]
    [InlineData(1, "ثمن 1/8 ")]
    [InlineData(2, "ربع 1/4 ")]
    [InlineData(3, "ثمن 3/8 ")]
    [InlineData(4, "نصف 1/2 ")]
    [InlineData(6, "ربع 3/4 ")]
    [InlineData(7, "ثمن 7/8 ")]
    [InlineData(9, "ثمن 8/8 ")]
    public void GetLongPartTxt_NamesTheEighth(int tomon, string text)
    {
        Assert.Equal(text, tomon.GetLongPartTxt());
    }

    [Theory]
    [InlineData("الآية ٢٨٦", "الآية 286", "الآية ¬٢٨٦¬", true)]
    [InlineData("a12b", "a12b", "a¬12¬b", true)]
    [InlineData("1a٢", "1a2", "¬1¬a¬٢¬", true)]
    [InlineData("x9", "x9", "x¬9¬", true)]
    [InlineData("سورة", "سورة", "سورة", false)]
    public void NumbersInText_AreFoundConvertedAndSeparated(string text, string asciiDigits, string separated, bool hasNumbers)
    {
        Assert.Equal(asciiDigits, text.HinduToArabicNumbers());
        Assert.Equal(separated, text.HinduNumbersAddSeparatorAround("¬"));
        Assert.Equal(hasNumbers, text.IsHinduNumbersInside());
    }

    [Fact]
    public void Result_KeepsItsErrors_AndAddFailuresAppendsThemInOrder()
    {
        var failure = Result.Failure(new[] { "a", "b" });
        var success = Result.Success();
        var added = success.AddFailures(new[] { "c" });
        var both = failure.AddFailures(new[] { "c" });

        Assert.False(success.Succeeded);
        Assert.False(added.Succeeded);
        Assert.Equal(new[] { "c" }, added.Errors);
        Assert.Equal(new[] { "a", "b", "c" }, both.Errors);
    }
}
