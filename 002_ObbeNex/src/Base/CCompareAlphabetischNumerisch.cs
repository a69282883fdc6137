/*
 * Orders strings with embedded numbers by splitting each into alternating runs of ASCII digits and
 * non-digits and comparing the runs pairwise. A pair is compared numerically when both runs parse
 * as int, and otherwise with the given StringComparison. If all shared runs match, the string with
 * fewer runs sorts first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObbeNex.Base
{
    public class CCompareAlphabetischNumerisch
    {

        public static int Compare(string str1, string str2, StringComparison comparsionType)
        {
            List<String> list1 = BreakLineLettersAndDigits(str1);
            List<String> list2 = BreakLineLettersAndDigits(str2);

            for (var i = 0; i < Math.Min(list1.Count, list2.Count); i++)
            {
                var result = CompareComponentHelper(list1[i], list2[i], comparsionType);
                if (result != 0)
                    return result;
            }

            return CCompare.Compare(list1.Count, list2.Count);
        }

        /// <summary>
        /// Starts a new run at the first character and wherever digit-ness flips, so "ab12c"
        /// becomes ["ab","12","c"]; an empty string gives an empty list.
        /// </summary>
        private static List<String> BreakLineLettersAndDigits(String str)
        {
            List<String> list = new List<string>();

            Boolean isDigit = false;
            for (var i = 0; i < str.Length; i++)
            {
                Char currentChar = str[i];

                Boolean isNowCharANumber = currentChar >= '0' && currentChar <= '9';

                if (i == 0 || isNowCharANumber != isDigit)
                {
                    isDigit = isNowCharANumber;

                    list.Add("");
                }

                list[list.Count - 1] += currentChar;
            }

            return list;
        }

        private static int CompareComponentHelper(String str1, String str2, StringComparison comparsionType)
        {
            // Both runs must parse. "a10" against "a9" compares 10 with 9 and gives 1, "007" and
            // "7" count as equal, and a digit run too long for int fails TryParse and falls back
            // to the string comparison.
            if (Int32.TryParse(str1, out int val1) && Int32.TryParse(str2, out int val2))
                return CCompare.Compare(val1, val2);

            return String.Compare(str1, str2, comparsionType);
        }

    }

}
