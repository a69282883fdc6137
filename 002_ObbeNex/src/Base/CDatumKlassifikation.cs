/*
 * Classifies one date relative to today for grouping headers. CompareMitGrenzzeit compares the
 * stored copy with the current date shifted through T_Datum.Add, and every classification test and
 * GetDatumHeader are built from that one comparison. The header texts count the shift in days.
 */
using System;

namespace ObbeNex.Base
{
    public class CDatumKlassifikation
    {
        private T_Datum Datum;
        public CDatumKlassifikation(T_Datum _Datum)
        {
            if (_Datum != null)
            {
                Datum = new T_Datum(_Datum);
            }

        }

        /// <summary>
        /// A missing date returns -1, so it behaves as lying before every boundary. Vergangenheit
        /// and NachsteTage then report true, while Heute, Gestern, Morgen, Zukunft, LetzteTage and
        /// HeuteOderZukunft report false.
        /// </summary>
        public int CompareMitGrenzzeit(int Incr)
        {
            if (Datum == null)
            {
                return -1;
            }
            T_Datum DatumGrenze = new T_Datum();
            DatumGrenze.SetCurrent();
            DatumGrenze.Add(Incr);

            return Datum.Compare(DatumGrenze);
        }

        public bool GetKlassifikation_Heute()
        {
            return CompareMitGrenzzeit(0) == 0;
        }

        public bool GetKlassifikation_Gestern()
        {
            return CompareMitGrenzzeit(-1) == 0;
        }

        public bool GetKlassifikation_Morgen()
        {
            return CompareMitGrenzzeit(1) == 0;
        }

        public bool GetKlassifikation_LetzteTage(int Incr)
        {
            return CompareMitGrenzzeit(-Incr) >= 0;
        }

        public bool GetKlassifikation_NachsteTage(int Incr)
        {
            return CompareMitGrenzzeit(Incr) <= 0;
        }

        public bool GetKlassifikation_Zukunft()
        {
            return CompareMitGrenzzeit(+1) >= 0;
        }

        public bool GetKlassifikation_Vergangenheit()
        {
            return CompareMitGrenzzeit(-1) <= 0;
        }

        public bool GetKlassifikation_HeuteOderZukunft()
        {
            return CompareMitGrenzzeit(+0) >= 0;
        }



        public String GetDatumHeader()
        {
            if (Datum == null)
            {
                return "unbekanntes Datum";
            }
            if (GetKlassifikation_Heute())
            {
                return "heute";
            }

            // The bucket limits are ascending, and the first bucket that fits wins. For a date ten
            // days ahead, Zukunft holds and Morgen does not. NachsteTage(7) fails because the date
            // lies after today+7, and NachsteTage(14) holds, giving "nächste 14 Tage".
            int[] vec = { 7, 14, 21, 28, 60, 90 };

            if (GetKlassifikation_Zukunft())
            {
                if (GetKlassifikation_Morgen())
                {
                    return "morgen";
                }
                for (int i = 0; i < vec.Length; i++)
                {
                    if (GetKlassifikation_NachsteTage(vec[i]))
                    {
                        return "nächste " + vec[i].ToString() + " Tage";
                    }
                }
                return "mehr als " + vec[vec.Length - 1].ToString() + " Tage in der Zukunft";

            }
            else
            {
                // This branch is reached for dates before tomorrow that are not today, that is,
                // past dates. LetzteTage(n) holds when the date is on or after today minus n.
                if (GetKlassifikation_Gestern())
                {
                    return "gestern";
                }

                for (int i = 0; i < vec.Length; i++)
                {
                    if (GetKlassifikation_LetzteTage(vec[i]))
                    {
                        return "letzte " + vec[i].ToString() + " Tage";
                    }

                }
                return "älter als " + vec[vec.Length - 1].ToString() + " Tage";
            }
        }
    }
}
