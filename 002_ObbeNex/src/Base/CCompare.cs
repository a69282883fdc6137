/*
 * Gives three-way comparisons (-1, 0 or 1, or the sign of a string comparison) for numbers,
 * strings, booleans, dates, times, colors and lists. The single-value XMLHelper overloads unwrap
 * .Value and forward to the plain-type overload, while the list overloads read GetList. Compound
 * values are compared field by field in a fixed order, and the first unequal field decides, so the
 * ordering is lexicographic. Doubles use a tolerance, and the color overload inherits it for its
 * channels. The alphanumeric variant hands off to CCompareAlphabetischNumerisch.
 */
using System;
using System.Linq;

namespace ObbeNex.Base
{
    public class CCompare
    {
        /// <summary>
        /// Values whose difference is within |MaxFehler| count as equal, so the sign of MaxFehler
        /// does not matter. For example, with the default 0.001, Compare(1.0, 1.0005) gives 0 and
        /// Compare(1.0, 1.002) gives -1. Because of the tolerance, equality is not transitive: 1.0
        /// matches 1.0008 and 1.0008 matches 1.0016, yet 1.0 sorts before 1.0016.
        /// </summary>
        public static int Compare(double z1, double z2, double MaxFehler = 0.001)
        {
            if (Math.Abs(z1 - z2) <= Math.Abs(MaxFehler))
            {
                return 0;
            }

            if (z1 < z2)
            {
                return -1;
            }

            if (z1 > z2)
            {
                return 1;
            }

            // Reached only when neither ordering test holds, which happens when either value is
            // NaN or both are the same infinity; such pairs count as equal.
            return 0;
        }

        public static int Compare(XMLHelper.XmlElementDataValueDouble z1, XMLHelper.XmlElementDataValueDouble z2, double MaxFehler = 0.001)
        {
            return Compare(z1.Value, z2.Value, MaxFehler);
        }


        public static int Compare(int z1, int z2)
        {
            if (z1 < z2)
            {
                return -1;
            }

            if (z1 > z2)
            {
                return 1;
            }

            return 0;
        }

        public static int Compare(XMLHelper.XmlElementDataValueInteger z1, XMLHelper.XmlElementDataValueInteger z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        /// <summary>
        /// Uses string.CompareTo, which compares with the current culture and is case-sensitive. z1
        /// must be non-null because the call is made on it, while a null z2 sorts before any
        /// string.
        /// </summary>
        public static int Compare(string z1, string z2)
        {
            return z1.CompareTo(z2);
        }

        public static int Compare(XMLHelper.XmlElementDataValueString z1, XMLHelper.XmlElementDataValueString z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        /// <summary>
        /// Lists are ordered by length first, and only lists of equal length are compared element
        /// by element, so ["z"] sorts before ["a","a"] because 1 &lt; 2.
        /// </summary>
        public static int Compare(XMLHelper.XmlElementValueList_String z1, XMLHelper.XmlElementValueList_String z2)
        {
            int nTemp = Compare(z1.GetList().Count, z2.GetList().Count);
            if (nTemp != 0)
            {
                return nTemp;
            }

            for (int i = 0; i < z1.GetList().Count; i++)
            {
                nTemp = Compare(z1.GetList()[i], z2.GetList()[i]);
                if (nTemp != 0)
                {
                    return nTemp;
                }

            }

            return 0;
        }

        /// <summary>
        /// Follows the same length-first rule with integer elements: [5] sorts before [1,1], while
        /// [1,2] against [1,3] is decided at index 1 and gives -1.
        /// </summary>
        public static int Compare(XMLHelper.XmlElementValueList_Integer IDArray1, XMLHelper.XmlElementValueList_Integer IDArray2)
        {
            int nTemp = Compare(IDArray1.GetList().Count, IDArray2.GetList().Count);
            if (nTemp != 0)
            {
                return nTemp;
            }

            for (int i = 0; i < IDArray1.GetList().Count; i++)
            {
                nTemp = Compare(IDArray1.GetList()[i], IDArray2.GetList()[i]);
                if (nTemp != 0)
                {
                    return nTemp;
                }

            }

            return 0;
        }

        public static int CompareAlphabetischNumerisch(string z1, string z2)
        {
            return CCompareAlphabetischNumerisch.Compare(z1, z2, StringComparison.CurrentCultureIgnoreCase);
        }

        public static int CompareNoCase(string z1, string z2)
        {
            return String.Compare(z1, z2, StringComparison.CurrentCultureIgnoreCase);
        }

        public static int CompareNoCase(XMLHelper.XmlElementDataValueString z1, XMLHelper.XmlElementDataValueString z2)
        {
            return String.Compare(z1.Value, z2.Value, StringComparison.CurrentCultureIgnoreCase); 
        }

        /// <summary>
        /// Orders by year, then month, then day, and ignores the time of day, so two values on the
        /// same calendar day give 0 whatever their hours.
        /// </summary>
        public static int CompareDatumOnly(DateTime z1, DateTime z2)
        {
            int nTemp = Compare(z1.Year, z2.Year);
            if (nTemp != 0)
            {
                return nTemp;
            }

            nTemp = Compare(z1.Month, z2.Month);
            if (nTemp != 0)
            {
                return nTemp;
            }


            nTemp = Compare(z1.Day, z2.Day);
            if (nTemp != 0)
            {
                return nTemp;
            }

            return 0;
        }

        /// <summary>
        /// Orders by hour, minute and second only. The date and anything below a second are
        /// ignored, so the same clock time on different days gives 0.
        /// </summary>
        public static int CompareZeitOnly(DateTime z1, DateTime z2)
        {
            int nTemp = Compare(z1.Hour, z2.Hour);
            if (nTemp != 0)
            {
                return nTemp;
            }

            nTemp = Compare(z1.Minute, z2.Minute);
            if (nTemp != 0)
            {
                return nTemp;
            }


            nTemp = Compare(z1.Second, z2.Second);
            if (nTemp != 0)
            {
                return nTemp;
            }

            return 0;
        }

        /// <summary>
        /// The date fields decide first, then the clock fields. Milliseconds, ticks and
        /// DateTimeKind never take part, so values differing only in those give 0.
        /// </summary>
        public static int Compare(DateTime z1, DateTime z2)
        {
            int nTemp = CompareDatumOnly(z1, z2);
            if (nTemp != 0)
            {
                return nTemp;

            }

            nTemp = CompareZeitOnly(z1, z2);
            if (nTemp != 0)
            {
                return nTemp;

            }

            return 0;
        }

        public static int Compare(XMLHelper.XmlElementDataValueZeitstempel z1, XMLHelper.XmlElementDataValueZeitstempel z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        public static int Compare(T_Datum z1, T_Datum z2)
        {
            return z1.Compare(z2);
        }

        public static int Compare(XMLHelper.XmlElementDataValueDatum z1, XMLHelper.XmlElementDataValueDatum z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        public static int Compare(T_Zeit z1, T_Zeit z2)
        {
            return z1.Compare(z2);
        }

        public static int Compare(XMLHelper.XmlElementDataValueZeit z1, XMLHelper.XmlElementDataValueZeit z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        public static int Compare(T_ZeitCSpanne z1, T_ZeitCSpanne z2)
        {
            return z1.Compare(z2);
        }

        public static int Compare(XMLHelper.XmlElementDataValueZeitCSpanne z1, XMLHelper.XmlElementDataValueZeitCSpanne z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        /// <summary>
        /// false sorts before true.
        /// </summary>
        public static int Compare(bool b1, bool b2)
        {
            if (b1 && !b2)
            {
                return 1;
            }

            if (!b1 && b2)
            {
                return -1;
            }

            return 0;
        }

        public static int Compare(XMLHelper.XmlElementDataValueBoolean z1, XMLHelper.XmlElementDataValueBoolean z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        /// <summary>
        /// Compares the channels in the order red, green, blue, alpha through the double overload
        /// with its default 0.001 tolerance. The first channel that differs by more than that
        /// decides, and colors whose channels all lie within it count as equal.
        /// </summary>
        public static int Compare(Microsoft.Maui.Graphics.Color b1, Microsoft.Maui.Graphics.Color b2)
        {
            int nTemp = Compare(b1.Red, b2.Red);
            if (nTemp != 0)
            {
                return nTemp;
            }

            nTemp = Compare(b1.Green, b2.Green);
            if (nTemp != 0)
            {
                return nTemp;
            }

            nTemp = Compare(b1.Blue, b2.Blue);
            if (nTemp != 0)
            {
                return nTemp;
            }

            nTemp = Compare(b1.Alpha, b2.Alpha);
            if (nTemp != 0)
            {
                return nTemp;
            }

            return 0;
        }

        public static int Compare(XMLHelper.XmlElementDataValueColor z1, XMLHelper.XmlElementDataValueColor z2)
        {
            return Compare(z1.Value, z2.Value);
        }

        /// <summary>
        /// A null date sorts before any non-null date, and two nulls are equal; only when both are
        /// present does T_Datum.Compare decide.
        /// </summary>
        public static int SafeCompareDatum(T_Datum v1, T_Datum v2)
        {
            if (v1 == null && v2 == null)
            {
                return 0;
            }
            if (v1 != null && v2 == null)
            {
                return 1;
            }
            if (v1 == null && v2 != null)
            {
                return -1;
            }
            return Compare(v1, v2);
        }

    }

}
