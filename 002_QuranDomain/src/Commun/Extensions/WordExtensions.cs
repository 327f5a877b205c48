/*
 * Builds a lighter div preview of a page's words than the page renderers do. The same ordered walk
 * buffers sura-title words into one block and emits line-end and page-number markers. Words carry
 * only wid_, a type class and aid_, with no aya-number, part-number, aya-text or sura 9 classes.
 * The mushafId argument is not read.
 */
using Quran.Domain.Entities;

namespace Quran.Domain.Commun.Extensions;

using static Enums.WordTypeEnum;

public static class WordExtensions
{

    public static string getPartPreview(this QuranPage quranPage, int mushafId)
    {
        int wordCounter = -1;
        Enums.WordTypeEnum lastWordType = Enums.WordTypeEnum.Word;
        string wordClass = "";
        string suraTitle = "";
        string suraNum = "";
        string content = "";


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
                content = content + "<div class=\"word " + lastWordInPage + "\"></div>";
            }
            else
            {

                // Unlike the page renderers, this flush tests the buffered title text rather than
                // the sura number. The block gets no wid_ class, and the separator div lacks the
                // word class.
                if (w.WordType != SuratTitle && lastWordType == SuratTitle && suraTitle != "")
                {
                    content += "<div class=\"lastWordInLine\"></div>";
                    content += "<div class=\"word suraTitle suraBlock snum_" + suraNum + "\">" + suraTitle + "</div>";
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
                    content += "<div class=\"classLineEnd\"></div>";
                }
                else
                {
                    lastWordType = w.WordType;

                    switch (w.WordType)
                    {
                        case SuratTitle:
                            wordClass = "suraTitle";
                            break;
                        case Part:
                            wordClass = "tomon";
                            break;
                        case AyaNum:
                            wordClass = "aya";
                            break;
                        // Sajda and any other remaining types land here and get no type class.
                        default:
                            wordClass = "";
                            break;
                    }

                    // Example: WordId 4, type Part and AyaId 2 give the class "word wid_4  tomon
                    // aid_2".
                    content += $"<div class=\"word wid_{w.WordId}  {wordClass} aid_{w.Aya.AyaId}\">{w.ContentTxt}</div>";
                }
            }

        }

        return content;
    }

}
