/*
 * String and number substitution helpers. For strings, each digit is replaced through a ten-entry
 * table, and then listed Arabic letters and the space are swapped for Latin or symbol characters.
 * Decryption applies the inverse table and then the reverse swap. Integers and longs are squared
 * plus 7, and recovered with a square root.
 */
namespace Quran.Domain.Utilities;

public static class CryptExtenstions
{

    /// <summary>
    /// Both tables are indexed by a digit's value, and digitDeCryptTable must stay the inverse of
    /// digitCryptTable so that StringDecrypt undoes StringEncrypt.
    /// </summary>
    static int[] digitCryptTable = { 3, 7, 9, 1, 0, 2, 5, 8, 6, 4 };

    static int[] digitDeCryptTable = { 4, 3, 5, 0, 9, 6, 8, 1, 7, 2 };

    public static String StringEncrypt(this String input)
    {
        String numQuranMaEncryptedStr = "";

        int tempInt;

        for (int i = 0; i < input.Length; i++)
        {
            // Each character that parses as a single digit is replaced through the table; every
            // other character passes through unchanged.
            if (int.TryParse(input[i].ToString(), out tempInt) && digitCryptTable.Contains(tempInt))
                numQuranMaEncryptedStr += digitCryptTable[tempInt].ToString();
            else
                numQuranMaEncryptedStr += input[i];
        }

        // The digit step and the letter step touch disjoint characters, so their order does not
        // change the result.
        return numQuranMaEncryptedStr.EncryptEquivalentQuranMa();
    }

    public static String StringDecrypt(this String input)
    {
        String numQuranMaDecryptedStr = "";
        int tempInt;
        for (int i = 0; i < input.Length; i++)
        {
            if (int.TryParse(input[i].ToString(), out tempInt) && digitDeCryptTable.Contains(tempInt))
                numQuranMaDecryptedStr += digitDeCryptTable[tempInt].ToString();
            else
                numQuranMaDecryptedStr += input[i];
        }

        return numQuranMaDecryptedStr.DecryptEquivalentQuranMa();
    }

    public static int IntEncrypt(this int inputIntVal)
    {
        // Example: 5 becomes 32, and IntDecrypt gives sqrt(25) = 5. A negative input decrypts to
        // its absolute value.
        return inputIntVal * inputIntVal + 7;
    }

    public static int IntDecrypt(this int inputIntVal)
    {
        return (int)Math.Sqrt(inputIntVal - 7);
    }

    public static long LongEncrypt(this long inputVal)
    {
        return inputVal * inputVal + 7;
    }

    public static long LongDecrypt(this long inputVal)
    {
        return (long)Math.Sqrt(inputVal - 7);
    }

    /// <summary>
    /// This extension methode to change the charcters of the  quran  numbering system by another word,
    /// this is a simple encryption method in the string 
    /// </summary>
    public static String EncryptEquivalentQuranMa(this String input)
    {
        // Each Replace works on the previous result, but no target character is also a source, so
        // the chain acts as one character-for-character substitution.
        return input.Replace('ب', '@').Replace('ا', '$').Replace('ت', 'g').Replace('ح', 'A').Replace('ر', 'à').Replace('س', 'ç').Replace('ص', 'd').Replace('ع', 'j').Replace('ف', 'l').Replace('ق', 'n').Replace('ك', 'o').Replace('ل', 'p').Replace('م', 'q').Replace('ن', 'r').Replace('و', 'S').Replace('ي', 't').Replace(' ', 'ù');
    }

    public static String DecryptEquivalentQuranMa(this String input)
    {
        // Mirrors EncryptEquivalentQuranMa pair by pair.
        return input.Replace('@', 'ب').Replace('$', 'ا').Replace('g', 'ت').Replace('A', 'ح').Replace('à', 'ر').Replace('ç', 'س').Replace('d', 'ص').Replace('j', 'ع').Replace('l', 'ف').Replace('n', 'ق').Replace('o', 'ك').Replace('p', 'ل').Replace('q', 'م').Replace('r', 'ن').Replace('S', 'و').Replace('t', 'ي').Replace('ù', ' ');
    }

}
