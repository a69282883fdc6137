/*
 * Keeps one CTerminTag per date, in ascending date order. GetOrCreate returns the existing day
 * whose date compares equal; otherwise it inserts a new day before the first later date, or at the
 * end.
 */
using ObbeNex.Base;

namespace PelbeRen.Termine.Base
{
    public class CTerminTagListe : List<CTerminTag>
    {
        private CTerminTag Find(T_Datum Datum)
        {
            foreach (CTerminTag Attrib in this)
                if (Attrib.m_Datum.Compare(Datum) == 0)
                    return Attrib;
            return null;
        }

        public CTerminTag GetOrCreate(T_Datum Datum)
        {
            CTerminTag Ergebnis = Find(Datum);

            if (Ergebnis != null)
                return Ergebnis;
            CTerminTag Neu = new CTerminTag(Datum);

            // Lookup and insertion are linear scans, so each call takes time in proportion to the
            // number of days.
            for (int idx = 0; idx < Count; idx++)
            {
                Ergebnis = this[idx];
                if (Neu.m_Datum.Compare(Ergebnis.m_Datum) < 0)
                {
                    Insert(idx, Neu);
                    return Neu;
                }
            }
            Add(Neu);
            return Neu;
        }
    }
}
