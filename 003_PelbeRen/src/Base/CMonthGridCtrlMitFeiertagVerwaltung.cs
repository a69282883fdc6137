/*
 * Month grid that sends its holiday queries to a holiday manager supplied by the subclass. Both
 * the full and the partial holiday checks fetch the manager on every call and report no holiday
 * when it is null.
 */
using PelbeRen.Termine.Base;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.Base
{
    public abstract class CMonthGridCtrlMitFeiertagVerwaltung : CMonthGridBaseCtrl
    {
        protected abstract CFeiertagVerwaltung GetFeiertagVerwaltung();
        public CMonthGridCtrlMitFeiertagVerwaltung(PageBaseWithProgress _Parent, T_Datum _Datum)
            : base(_Parent, _Datum)
        {
        }

        protected override bool IstPartiellerFeiertag(T_Datum Datum)
        {
            var v = GetFeiertagVerwaltung();
            if (v == null)
                return false;

            return v.IstPartiellerFeiertag(Datum);
        }

        protected override bool IstFeiertag(T_Datum Datum)
        {
            var v = GetFeiertagVerwaltung();
            if (v == null)
                return false;

            return v.IstFeiertag(Datum);
        }


    }
}
