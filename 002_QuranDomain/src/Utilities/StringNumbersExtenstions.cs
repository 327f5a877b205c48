/*
 * String helpers for numbers in text. They convert any Unicode decimal digit to ASCII, wrap each
 * run of digits with a separator, detect whether digits are present, and turn a 0 to 7 part index
 * into an Arabic fraction label.
 */
namespace Quran.Domain.Utilities;

public static class StringNumbersExtenstions
{

    public static string HinduToArabicNumbers(this string inputString)
    {
        string tempOut = "";
        for (int i = 0; i < inputString.Length; i++)
        {
            if (char.IsDigit(inputString[i]))
            {
                // char.IsDigit accepts any Unicode decimal digit, and GetNumericValue returns a
                // double whose ToString is the plain digit. For example, "ص ١٢" becomes "ص 12".
                tempOut += char.GetNumericValue(inputString, i).ToString();
            }
            else
            {
                tempOut += inputString[i].ToString();
            }
        }
        return tempOut;
    }

    /// <summary>
    /// Add a separator before and after any number present in the inputstring
    /// </summary>
    /// <input> Any string like "hello 123"</input>
    /// <input>Separator string</input>
    /// <returns> return updated string as "hello ¬123¬"</returns>

    public static string HinduNumbersAddSeparatorAround(this string inputString, string separator)
    {
        string tempOut = "";
        // leftSep means the next digit opens a run; rightSep means a run is open and the next
        // non-digit must close it first.
        bool leftSep = true;
        bool rightSep = false;
        for (int i = 0; i < inputString.Length; i++)
        {
            if (char.IsDigit(inputString[i]))
            {
                tempOut += (leftSep ? separator : "") + inputString[i];
                if (leftSep)
                    rightSep = true;

                leftSep = false;
            }
            else
            {
                tempOut += (rightSep ? separator : "") + inputString[i];
                if (rightSep)
                {
                    rightSep = false;
                    leftSep = true;
                }
            }
        }
        // Closes a run that reaches the end of the string. With "¬" as the separator, "x5" becomes
        // "x¬5¬" and "a12b" becomes "a¬12¬b".
        if (rightSep)
            tempOut += separator;

        return tempOut;
    }

    public static bool IsHinduNumbersInside(this string inputString)
    {
        for (int i = 0; i < inputString.Length; i++)
        {

            // Any Unicode decimal digit counts, ASCII digits included, and an empty string returns
            // false.
            if (char.IsDigit(inputString[i]))
            {
                return true;
            }

        }
        return false;
    }

    public static string GetLongPartTxt(this int partnum)
    {
        string tempPartTxt = "";
        // Indices 1 to 7 give eighth, quarter or half labels, while 0 and any other value give the
        // 8/8 label. This matches the 0 to 7 range that GetTomonNumFromGlobalPartsNumber returns
        // for non-negative parts.
        switch (partnum)
        {
            case 0:
                tempPartTxt = "ثمن 8/8 ";
                break;
            case 1:
                tempPartTxt = "ثمن 1/8 ";
                break;
            case 2:
                tempPartTxt = "ربع 1/4 ";
                break;
            case 3:
                tempPartTxt = "ثمن 3/8 ";
                break;
            case 4:
                tempPartTxt = "نصف 1/2 ";
                break;
            case 5:
                tempPartTxt = "ثمن 5/8 ";
                break;
            case 6:
                tempPartTxt = "ربع 3/4 ";
                break;
            case 7:
                tempPartTxt = "ثمن 7/8 ";
                break;
            default:
                tempPartTxt = "ثمن 8/8 ";
                break;
        }

        return tempPartTxt;
    }


}
