/*
 * Gives the planner's month calendar its holiday data from the view's document and groups planner
 * elements by day. Each day holds its own sorted element list, and the day list stays in ascending
 * date order, with each day created the first time it is requested.
 */
using PelbeRen.Base;
using PelbeRen.BstPlaner.DocView;
using PelbeRen.Termine.Base;
using ObbeNex.Base;

namespace PelbeRen.BstPlaner.Base
{
    public class CBstPlanerMonthGridCtrl : CMonthGridCtrlMitFeiertagVerwaltung
    {
        CBstPlanerView m_BstPlanerView;
        public CBstPlanerMonthGridCtrl(CBstPlanerView _BstPlanerView, T_Datum _Datum)
                    : base(_BstPlanerView, _Datum)
        {
            m_BstPlanerView = _BstPlanerView;
        }
        override protected CFeiertagVerwaltung GetFeiertagVerwaltung()
        {
            // Null is returned when the view or its document is missing, which leaves the calendar
            // without holiday data.
            if (m_BstPlanerView == null) return null;
            if (m_BstPlanerView.m_BstPlanerDoc == null) return null;

            return m_BstPlanerView.m_BstPlanerDoc.m_FeiertagVerwaltung;
        }
    }

    public class CBstPlanerTag : CBstPlanerListe
    {
        public T_Datum m_Datum;

        private string m_ListElem
        {
            get { return m_Datum.ToString(); }
        }

        /// <summary>
        /// Stores a new T_Datum built from the argument rather than the argument object itself.
        /// </summary>
        public CBstPlanerTag(T_Datum _Datum) : base() { m_Datum = new T_Datum(_Datum); }
    }
    public class CBstPlanerTagListe : List<CBstPlanerTag>
    {
        private CBstPlanerTag Find(T_Datum Datum)
        {
            foreach (CBstPlanerTag N in this)
            {
                if (N.m_Datum.Compare(Datum) == 0) return N;
            }
            return null;
        }

        /// <summary>
        /// Returns the day that compares equal, or else creates one and inserts it before the first
        /// later day. For example, with days 3 and 7 present, requesting 5 gives 3, 5, 7, while
        /// requesting 7 again returns the existing object.
        /// </summary>
        public CBstPlanerTag GetOrCreate(T_Datum Datum)
        {
            CBstPlanerTag BstPlanerTag = Find(Datum);
            if (BstPlanerTag != null) return BstPlanerTag;

            BstPlanerTag = new CBstPlanerTag(Datum);
            for (int i = 0; i < Count; i++)
            {
                CBstPlanerTag ElemTmp = this[i];
                if (BstPlanerTag.m_Datum.Compare(ElemTmp.m_Datum) < 0)
                {
                    Insert(i, BstPlanerTag);
                    return BstPlanerTag;
                }
            }
            Add(BstPlanerTag);
            return BstPlanerTag;
        }
    }
}
