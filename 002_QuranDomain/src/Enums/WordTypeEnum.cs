namespace Quran.Domain.Enums;

/// <summary>
/// Word.WordType is stored as these numbers, and the renderers branch on them. New values fall into
/// the plain-word path.
/// </summary>
public enum WordTypeEnum
{
    Word = 0, //Normal word in the Quran 
    AyaNum = 1, //only aya numbering
    PageNum = 2, //only page numbering
    Part = 3, //only juze number
    SuratTitle = 4, //Surat titles Ex. آل عمران
    BismiAllah = 5, //بسم الله الرحمن الرحيم
    EndLine = 6, //end line
    Sajda = 7, //Sajdah (Prostration) in the Quran
}
