/*
 * Value type carrying one word's text, extra data and type together with its page, sura, aya,
 * order and part positions, plus a readable dump of all of them.
 */
using Quran.Domain.Commun.Extensions;
using Quran.Domain.Enums;

namespace Quran.Domain.Struct;

public struct WordStruct
{
    public String WordContent { get; set; }
    public String WordData { get; set; }
    public WordTypeEnum WordType { get; set; }
    public int PageNum { get; set; }
    public int SuraNum { get; set; }
    public int AyaNum { get; set; }
    public int WordOrder { get; set; }
    public int PartNum { get; set; }

    public WordStruct(String mWordContent, String mWordData, WordTypeEnum mWordType, int mPageNum, int mSuraNum, int mAyaNum, int mWordOrder, int mPartNum)
    {
        WordContent = mWordContent;
        WordData = mWordData;
        WordType = mWordType;
        PageNum = mPageNum;
        SuraNum = mSuraNum;
        AyaNum = mAyaNum;
        WordOrder = mWordOrder;
        PartNum = mPartNum;
    }

    public override string ToString()
    {
        // The part number is followed by its tomon index, computed as (PartNum + 8) % 8 by
        // GetTomonNumFromGlobalPartsNumber. For PartNum 13, the tail reads "PartNum: 13 5; ".
        return "WordContent: " + WordContent + "; WordData: " + WordData + "; WordType: " + Enum.GetName(typeof(WordTypeEnum), WordType) + "; PageNum: " + PageNum + "; SuraNum: " + SuraNum + "; AyaNum: " + AyaNum + "; WordOrder: " + WordOrder + "; PartNum: " + PartNum + " " + PartNum.GetTomonNumFromGlobalPartsNumber() + "; ";
    }
}
