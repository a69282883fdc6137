/*
 * An appointment list for one day, holding that day's date as a new T_Datum built from the date
 * passed in.
 */
using ObbeNex.Base;

namespace PelbeRen.Termine.Base
{
    public class CTerminTag : CTerminListe
    {
        public T_Datum m_Datum;

        private String m_ListElem
        {
            get
            {
                return m_Datum.ToString();
            }
        }

        public CTerminTag(T_Datum _Datum)
        {
            m_Datum = new T_Datum(_Datum);
        }
    }
}
