/*
 * Turns one page's words into either ‖-delimited text lines or a run of div elements, tagging each
 * word with CSS classes for its id, aya, part, aya number, aya text and type. Both methods walk
 * QuranPage.Words in collection order with the same local state. Consecutive sura-title words are
 * buffered and emitted as one sura block just before the next word that is neither a title nor a
 * page number. Per-word class fragments are cleared after use, and a one-shot flag marks the first
 * qualifying word of sura 9. The mushafId argument is not read.
 */
using Quran.Domain.Entities;

namespace Quran.Domain.Commun.Extensions;

using static Enums.WordTypeEnum;

public static class QuranPageExtensions
{

    /// <summary>
    /// Each emitted line has five ‖-separated fields: word id, aya id, sura number, class list and
    /// text. Unused fields stay blank, as in the line-end marker ‖‖‖classLineEnd‖.
    /// </summary>
    public static string getQuranPageWordsArrayContent(this QuranPage quranPage, int mushafId)
    {

        int wordCounter = -1;
        Enums.WordTypeEnum lastWordType = Enums.WordTypeEnum.Word;
        string wordClass = "";
        string suraTitle = "";
        string suraNum = "";
        string ayaNum = "";
        string ayaTxtIdClass = "";
        string tomonNumClass = "";
        string tawba = "";
        // Latches after the first match, so only one word on the page gets the tawbaFirstWord
        // class.
        bool tawbaFirstWordFound = false;
        string quranPageWordsContent = "";


        foreach (Word w in quranPage.Words)
        {
            wordCounter++;
            string lastWordInPage = "";

            // wordCounter is the zero-based index, so this holds only for the final word, and the
            // class is written only when that word is a PageNum entry.
            if (wordCounter == quranPage.Words.Count - 1)
            {
                lastWordInPage = "lastWordInPage";
            }

            if (w.WordType == PageNum)
            {
                quranPageWordsContent = quranPageWordsContent + "‖‖‖word " + lastWordInPage + "‖\n";
            }
            else
            {

                // Flushes the buffered title before the current word is handled. This also runs
                // for EndLine, so a title followed by a line end is emitted ahead of the
                // classLineEnd marker. The current word's WordId is reused for the block's wid_
                // class, and clearing suraNum stops a second flush.
                if (w.WordType != SuratTitle && lastWordType == SuratTitle && suraNum != "")
                {
                    quranPageWordsContent += "‖‖‖word lastWordInLine‖\n" + w.WordId + "‖‖" + suraNum + "‖word wid_" + w.WordId + " suraTitle suraBlock snum_" + suraNum + "‖" + suraTitle + "\n";
                    suraTitle = "";
                    suraNum = "";
                }
                if (w.WordType == SuratTitle)
                {
                    // A title spanning several words is concatenated with a trailing space after
                    // each word. The last title word's AdditionalContent becomes the sura number.
                    suraTitle = suraTitle + w.ContentTxt + " ";
                    suraNum = w.AdditionalContent;
                    lastWordType = w.WordType;
                }
                else if (w.WordType == EndLine)
                {
                    quranPageWordsContent = quranPageWordsContent + "‖‖‖classLineEnd‖\n";
                }
                else
                {
                    lastWordType = w.WordType;
                    // Words reaching here must have Aya set, and AyaNum words also need
                    // Aya.AyaTxt, because both are dereferenced without checks. The condition is
                    // true for aya 1 of sura 9 or for AyaId 1239.
                    if (!tawbaFirstWordFound && ((w.Aya.AyaNum == 1 && w.Aya.SuraNum == 9) || w.Aya.AyaId == 1239))
                    {
                        tawba = "tawbaFirstWord";
                        tawbaFirstWordFound = true;
                    }
                    else
                    {
                        tawba = "";
                    }

                    // wordClass is set in every case, so it never carries over to the next word.
                    // The tomon, aya-number and aya-text fragments are only set here and are
                    // cleared right after the append.
                    switch (w.WordType)
                    {
                        case SuratTitle:
                            wordClass = "suraTitle";
                            break;
                        case Part:
                            wordClass = "tomon";
                            tomonNumClass = @"tn_" + w.AdditionalContent;
                            break;
                        case AyaNum:
                            wordClass = "aya";
                            ayaNum = "an_" + w.AdditionalContent;
                            ayaTxtIdClass = @"atid_" + w.Aya.AyaTxt.AyaTxtId;
                            break;
                        case Sajda:
                            wordClass = "sajda";
                            break;
                        default:
                            wordClass = "";
                            break;
                    }

                    // Example: an AyaNum word with WordId 10, AdditionalContent "3", AyaId 7 and
                    // AyaTxtId 5 yields the class list "word wid_10 an_3  aya aid_7 atid_5 ". The
                    // double space comes from the empty tomon fragment.
                    quranPageWordsContent += w.WordId + "‖" + w.Aya.AyaId + "‖‖word wid_" + w.WordId + " " + ayaNum + " " + tomonNumClass + " " + wordClass + " aid_" + w.Aya.AyaId + " " + ayaTxtIdClass + " " + tawba + "‖" + w.ContentTxt + "\n";

                    ayaNum = "";
                    ayaTxtIdClass = "";
                    tomonNumClass = "";

                }
            }

        }

        return quranPageWordsContent;
    }

    /// <summary>
    /// Uses the same walk and class rules as the text version. Each entry is a div whose class
    /// attribute holds the list and whose body is the word text, and entries are concatenated
    /// without separators.
    /// </summary>
    public static string getQuranPageWordsBlazorContent(this QuranPage quranPage, int mushafId)
    {
        int wordCounter = -1;
        Enums.WordTypeEnum lastWordType = Enums.WordTypeEnum.Word;
        string wordClass = "";
        string suraTitle = "";
        string suraNum = "";
        string ayaNum = "";
        string ayaTxtIdClass = "";
        string tomonNumClass = "";
        string tawba = "";
        bool tawbaFirstWordFound = false;
        string quranPageWordsContent = "";


        foreach (Word w in quranPage.Words)
        {
            wordCounter++;
            string lastWordInPage = "";

            if (wordCounter == quranPage.Words.Count - 1)
            {
                lastWordInPage = "lastWordInPage";
            }

            if (w.WordType == PageNum)
            {
                quranPageWordsContent = quranPageWordsContent + "<div class=\"word " + lastWordInPage + "\"></div>";
            }
            else
            {

                if (w.WordType != SuratTitle && lastWordType == SuratTitle && suraNum != "")
                {
                    quranPageWordsContent += "<div class=\"word lastWordInLine\"></div>" + "<div class=\"word wid_" + w.WordId + " suraTitle suraBlock snum_" + suraNum + "\">" + suraTitle + "</div>";
                    suraTitle = "";
                    suraNum = "";
                }
                if (w.WordType == SuratTitle)
                {
                    suraTitle = suraTitle + w.ContentTxt + " ";
                    suraNum = w.AdditionalContent;
                    lastWordType = w.WordType;
                }
                else if (w.WordType == EndLine)
                {
                    quranPageWordsContent = quranPageWordsContent + "<div class=\"classLineEnd\"></div>";
                }
                else
                {
                    lastWordType = w.WordType;
                    if (!tawbaFirstWordFound && ((w.Aya.AyaNum == 1 && w.Aya.SuraNum == 9) || w.Aya.AyaId == 1239))
                    {
                        tawba = "tawbaFirstWord";
                        tawbaFirstWordFound = true;
                    }
                    else
                    {
                        tawba = "";
                    }

                    switch (w.WordType)
                    {
                        case SuratTitle:
                            wordClass = "suraTitle";
                            break;
                        case Part:
                            wordClass = "tomon";
                            tomonNumClass = @"tn_" + w.AdditionalContent;
                            break;
                        case AyaNum:
                            wordClass = "aya";
                            ayaNum = "an_" + w.AdditionalContent;
                            ayaTxtIdClass = @"atid_" + w.Aya.AyaTxt.AyaTxtId;
                            break;
                        case Sajda:
                            wordClass = "sajda";
                            break;
                        default:
                            wordClass = "";
                            break;
                    }

                    quranPageWordsContent += "<div class=\"word wid_" + w.WordId + " " + ayaNum + " " + tomonNumClass + " " + wordClass + " aid_" + w.Aya.AyaId + " " + ayaTxtIdClass + " " + tawba + "\">" + w.ContentTxt + "</div>";

                    ayaNum = "";
                    ayaTxtIdClass = "";
                    tomonNumClass = "";
                }
            }

        }

        return quranPageWordsContent;
    }
}
