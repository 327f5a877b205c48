namespace Quran.Domain.Commun.Extensions;

public static class QuranUtilities
{
    /// <summary>
    /// 0-based global part to eighth within its hizb, e.g. 13 gives 5, and 16 gives 0, meaning the
    /// last eighth. The +8 keeps values down to -8 from going negative.
    /// </summary>
    public static int GetTomonNumFromGlobalPartsNumber(this int partNum)
    {
        partNum = partNum + 8;
        return partNum % 8;
    }

    public static int GetHizbNumFromGlobalPartsNumber(this int partNum)
    {
        // Example: 13 gives 2 and 16 gives 3, so a hizb's last eighth already counts as the next
        // hizb.
        partNum = partNum + 8;

        return partNum / 8;
    }

    /// <summary>
    /// Get patNum as 1 if partNum is 1, 2, 3, and 4
    /// Get patNum as 5 if partNum is 5, 6, 7, and 8, 
    /// Get patNum as 9 if partNum is 9, 10, 11, and 12
    /// This function is to get the sarting part number of the Nisf Hazb by the item 1/2 
    /// where partnum is counted between 0 - 480
    /// </summary>
    public static int GetNisfPartNumFromGlobalPartsNumber(this int partNum)
    {
        // Rounds down to 1, 5, 9 and so on, e.g. 7 gives 5.
        int tempNum = ((partNum - 1) / 4) * 4 + 1;
        // Never reached by this formula, since results are always 1 mod 4 and 480 is not.
        if (tempNum == 480)
            tempNum--;

        // 0 and negative inputs are clamped to 1. Inputs down to -3 already round to 1, because
        // integer division truncates toward zero.
        if (tempNum <= 0)
            tempNum = 1;

        return tempNum;
    }

}
