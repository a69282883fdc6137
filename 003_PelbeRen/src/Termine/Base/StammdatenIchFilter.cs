/*
 * Stores whether only the user's own appointments are shown. The single instance is loaded on
 * first access, and the flag is forced off when the access rights allow neither unassigned
 * appointments nor those of other users. Setting the flag saves immediately.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.Base
{
    public class StammdatenIchFilter : CAppProperties
    {
        private static Lazy<StammdatenIchFilter> _Current = new Lazy<StammdatenIchFilter>(CreateCurrent);

        private CAppPropertyBool m_PropNurMeineTermine;

        public static bool m_bNurMeineTermine
        {
            get
            {
                return Current.m_PropNurMeineTermine.m_Value;
            }
            set
            {
                Current.m_PropNurMeineTermine.m_Value = value;
                Current.SaveNow();
            }
        }

        public static StammdatenIchFilter Current
        {
            get
            {
                return _Current.Value;
            }
        }

        private static StammdatenIchFilter CreateCurrent()
        {
            StammdatenIchFilter Create = new StammdatenIchFilter();

            Create.LoadNow();

            // Wenn überhaupt keine entsprechenden Rechte vorliegen -> Auf Alles schalten
            if (!HabeIchFilter_Termin())
                Create.m_PropNurMeineTermine.m_Value = false;
            return Create;
        }

        private StammdatenIchFilter() : base("IchFilter")
        {
            m_PropNurMeineTermine = new CAppPropertyBool(this, "Ich", false);
        }

        public static bool HabeIchFilter_Termin()
        {
            // True when either of the two appointment rights is granted; with neither,
            // CreateCurrent resets the flag to false.
            return CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeTermineOhneZuordnung || CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeTermineAndererNutzer;
        }
    }
}
