/*
 * Static helpers that add a value to a list only when no equal entry exists. One kind scans the
 * whole list, another keeps an already sorted list sorted, and a third inserts but appends when
 * the index lies past the end.
 */
namespace ObbeNex.Base
{
    public class CListHelper
    {
        /// <summary>
        /// Doubles count as equal when CCompare.Compare with tolerance MaxFehler returns 0, so
        /// near-equal values are not added twice.
        /// </summary>
        public static void AddIfNotExist(List<double> Array, double Value, double MaxFehler = 0.000001)
        {
            foreach (var Each in Array)
            {
                if (CCompare.Compare(Each, Value, MaxFehler) == 0)
                {
                    return;
                }
            }
            Array.Add(Value);
        }

        public static void AddIfNotExist<T>(List<T> Array, T Value)
        {
            foreach (var Each in Array)
            {
                if (EqualityComparer<T>.Default.Equals(Value, Each))
                {
                    return;
                }
            }
            Array.Add(Value);
        }

        /// <summary>
        /// Assumes Array is already sorted in the chosen direction, and Absteigend flips the sign
        /// of each comparison. Index receives the position of the match or of the insertion, and
        /// the result is false only for a match. Example, ascending ["a","c"] with "b": "b" is
        /// greater than "a", so i becomes 1; it is smaller than "c", so it is inserted at index 1.
        /// </summary>
        public static bool SortAddIfNotExist(List<string> Array, string Arg, bool CompareNoCase, bool Absteigend, out int Index)
        {
            int i = 0;
            {
                foreach (var Each in Array)
                {
                    int iCompare = CompareNoCase ? CCompare.CompareNoCase(Arg, Each) : String.Compare(Arg, Each);
                    if (Absteigend)
                    {
                        iCompare *= -1;
                    }
                    if (iCompare == 0)
                    {
                        Index = i;
                        return false;
                    }
                    if (iCompare < 0)
                    {
                        Array.Insert(i, Arg);
                        Index = i;
                        return true;
                    }
                    ++i;
                }
            }
            Array.Add(Arg);
            Index = Array.Count - 1;
            return true;
        }

        /// <summary>
        /// The same sorted insert for doubles, ascending only; the scan stops at the insert point,
        /// so a match lying further along is never reached.
        /// </summary>
        public static void SortedAddDoubleIfNotExist(List<double> Array, double Wert, double MaxFehler)
        {
            int i = 0;
            foreach (var Each in Array)
            {
                int Comp = CCompare.Compare(Wert, Each, MaxFehler);
                if (Comp == 0)
                {
                    return;
                }
                if (Comp<0)
                {
                    Array.Insert(i, Wert);
                    return;
                }
                ++i;
            }
            Array.Add(Wert);
        }

        /// <summary>
        /// An index at or past Count appends, while a negative index reaches List.Insert, which
        /// throws.
        /// </summary>
        public static void InsertAtSafe<T>(List<T> Array, int Index, T pPtr)
        {
            if (Index >= Array.Count)
            {
                Array.Add(pPtr);
                return;
            }
            Array.Insert(Index, pPtr);
        }
    }

}
