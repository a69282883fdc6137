/*
 * Holds the appointment planner options: a reminder flag, a reminder time stored as whole minutes,
 * a category and a status. One instance is created and loaded on first access to Current. The
 * setters change the stored property values but do not call SaveNow.
 */
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Data;

namespace PelbeRen.Termine.Base
{
    class CTerminplanerOptions : CAppProperties
    {
        private static Lazy<CTerminplanerOptions> _Current = new Lazy<CTerminplanerOptions>(CreateCurrent);

        private CAppPropertyBool m_PropErinnerung;
        private CAppPropertyInteger m_PropErinnerungszeitInMinuten;
        private CAppPropertyInteger m_PropKategorie;
        private CAppPropertyInteger m_PropStatus;

        public bool m_bErinnerung
        {
            get
            {
                return m_PropErinnerung.m_Value;
            }
            set
            {
                m_PropErinnerung.m_Value = value;
            }
        }

        public T_ZeitCSpanne m_Erinnerungszeit
        {
            get
            {
                T_ZeitCSpanne Ergebnis = new T_ZeitCSpanne();

                // The stored minutes are split into whole hours and the remainder; for example,
                // 135 minutes give 2 hours and 15 minutes.
                Ergebnis.Stunden = m_PropErinnerungszeitInMinuten.m_Value / 60;
                Ergebnis.Minuten = m_PropErinnerungszeitInMinuten.m_Value - (Ergebnis.Stunden * 60);
                return Ergebnis;
            }
            set
            {
                // Converts back to total minutes: 2 hours 15 minutes store 135. A value of 1 hour
                // 75 minutes also stores 135 and therefore reads back as 2 hours 15 minutes.
                m_PropErinnerungszeitInMinuten.m_Value = (value.Stunden * 60) + value.Minuten;
            }
        }

        public int m_Kategorie
        {
            get
            {
                return m_PropKategorie.m_Value;
            }
            set
            {
                m_PropKategorie.m_Value = value;
            }
        }

        public int m_Status
        {
            get
            {
                return m_PropStatus.m_Value;
            }
            set
            {
                m_PropStatus.m_Value = value;
            }
        }

        public static CTerminplanerOptions Current
        {
            get
            {
                return _Current.Value;
            }
        }

        private static CTerminplanerOptions CreateCurrent()
        {
            CTerminplanerOptions Create = new CTerminplanerOptions();

            Create.LoadNow();
            return Create;
        }

        private CTerminplanerOptions() : base("TerminplanerOptions")
        {
            // Each property is registered under its own key with a default: reminder off, 0
            // minutes, the normal appointment type and the fixed status.
            m_PropErinnerung = new CAppPropertyBool(this, "HE", false);
            m_PropErinnerungszeitInMinuten = new CAppPropertyInteger(this, "EZ", 0);
            m_PropKategorie = new CAppPropertyInteger(this, "KT", XmlElementTermin.TERMINTYP_NORMALER_TERMIN);
            m_PropStatus = new CAppPropertyInteger(this, "ST", XmlElementTermin.STATUS_FEST);
        }
    }
}
