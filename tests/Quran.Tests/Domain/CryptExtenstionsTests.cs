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
    [InlineData("سورة 114", "çSàةù770")]
    public void StringEncrypt_GivesTheStoredForm_AndStringDecryptReadsItBack(string text, string stored)
    {
        Assert.Equal(stored, text.StringEncrypt());
        Assert.Equal(text, stored.StringDecrypt());
    }

    [Theory]
    [InlineData(286, 81803)]
    public void IntEncrypt_GivesTheStoredNumber_AndIntDecryptReadsItBack(int n, int stored)
    {
        Assert.Equal(stored, n.IntEncrypt());
        Assert.Equal(n, stored.IntDecrypt());
    }

    [Theory]
    [InlineData(46000L, 2116000007L)]
    public void LongEncrypt_GivesTheStoredNumber_AndLongDecryptReadsItBack(long ms, long stored)
    {
        Assert.Equal(stored, ms.LongEncrypt());
        Assert.Equal(ms, stored.LongDecrypt());
    }
}
