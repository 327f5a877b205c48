using Quran.Domain.Utilities;
using Xunit;

namespace Quran.Tests.Domain;

/// <summary>
/// The bundled database holds exactly these encoded forms, so a change to the scheme breaks every
/// read of it.
/// </summary>
public class CryptExtenstionsTests
{
    [Theory]
    [InlineData("0123456789", "3791025864")]
    [InlineData("بتحرسصعفقكلمنوي ا", "@gAàçdjlnopqrStù$")]
    [InlineData("ٱلۡحَمۡدُ لِلَّهِ ٢", "ٱpۡAَqۡدُùpِpَّهِù٢")]
    [InlineData("سورة 114", "çSàةù770")]
    [InlineData("", "")]
    public void StringEncrypt_GivesTheStoredForm_AndStringDecryptReadsItBack(string text, string stored)
    {
        Assert.Equal(stored, text.StringEncrypt());
        Assert.Equal(text, stored.StringDecrypt());
    }

    [Fact]
    public void StringDecrypt_TurnsReplacementCharactersOfThePlainTextIntoLetters()
    {
        // The stated limit: only text without the replacement characters round-trips.
        Assert.Equal("حص", "Ad".StringEncrypt().StringDecrypt());
    }

    [Theory]
    [InlineData(0, 7)]
    [InlineData(5, 32)]
    [InlineData(286, 81803)]
    [InlineData(46340, 2147395607)]
    public void IntEncrypt_GivesTheStoredNumber_AndIntDecryptReadsItBack_UpToItsBound(int n, int stored)
    {
        Assert.Equal(stored, n.IntEncrypt());
        Assert.Equal(n, stored.IntDecrypt());
    }

    [Theory]
    [InlineData(0L, 7L)]
    [InlineData(46000L, 2116000007L)]
    [InlineData(3037000499L, 9223372030926249008L)]
    public void LongEncrypt_GivesTheStoredNumber_AndLongDecryptReadsItBack_UpToItsBound(long ms, long stored)
    {
        Assert.Equal(stored, ms.LongEncrypt());
        Assert.Equal(ms, stored.LongDecrypt());
    }

    [Fact]
    public void NumberRoundTrips_FailPastTheirStatedLimits()
    {
        Assert.NotEqual(46341, 46341.IntEncrypt().IntDecrypt());
        Assert.NotEqual(3037000500L, 3037000500L.LongEncrypt().LongDecrypt());
        Assert.Equal(5, (-5).IntEncrypt().IntDecrypt());
    }
}
