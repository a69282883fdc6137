/*
 * Models the standard working times for master data as nested XML elements: a date window, a
 * summer and a winter set, and per weekday a start time, hours and break. GetRegelarbeitszeit on
 * the top item picks the season for a date from the window, and the season item then picks the
 * weekday entry, so a lookup for one date goes through both levels.
 */
using ObbeNex.Base;
using System;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementRegelarbeitszeitenStammdatenItem : ObbeNex.XMLHelper.XmlElementComplexData
    {
        /// <summary>
        /// Root tag; the VT/VM and BT/BM pairs hold day and month of the start and end of the
        /// summer window.
        /// </summary>
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT = "RegArbZeit";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELVONTAG = "VT";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELVONMONAT = "VM";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELBISTAG = "BT";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELBISMONAT = "BM";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_WINTER = "WI";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_SOMMER = "SO";

        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlRegelVonTag = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELVONTAG);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlRegelVonMonat = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELVONMONAT);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlRegelBisTag = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELBISTAG);
        public ObbeNex.XMLHelper.XmlElementDataValueInteger m_XmlRegelBisMonat = new ObbeNex.XMLHelper.XmlElementDataValueInteger(XMLNAME_STAMMDATENREGELARBEITSZEIT_REGELBISMONAT);
        /// <summary>
        /// Kept private, so callers reach the season sets only through GetRegelarbeitszeit.
        /// </summary>
        XmlElementRegelarbeitszeiten_JahreszeitItem m_XmlWinter = new XmlElementRegelarbeitszeiten_JahreszeitItem(XMLNAME_STAMMDATENREGELARBEITSZEIT_WINTER);
        XmlElementRegelarbeitszeiten_JahreszeitItem m_XmlSommer = new XmlElementRegelarbeitszeiten_JahreszeitItem(XMLNAME_STAMMDATENREGELARBEITSZEIT_SOMMER);


        public XmlElementRegelarbeitszeitenStammdatenItem() : base(XMLNAME_STAMMDATENREGELARBEITSZEIT)
        {
        }


        /// <summary>
        /// Registers the four window values and the two season sets; bSave and Version are not
        /// read.
        /// </summary>
        override protected void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlRegelVonTag);
            AddXmlElement(m_XmlRegelVonMonat);
            AddXmlElement(m_XmlRegelBisTag);
            AddXmlElement(m_XmlRegelBisMonat);
            AddXmlElement(m_XmlWinter);
            AddXmlElement(m_XmlSommer);
        }


        /// <summary>
        /// Both bounds are built in the year of the given date and are inclusive, e.g. window 1.4
        /// to 31.10: 15.6 gives Sommer, 31.10 gives Sommer, 20.11 gives Winter.
        /// </summary>
        XmlElementRegelarbeitszeiten_JahreszeitItem GetRegelarbeitszeit_Jahreszeit(T_Datum Datum)
        {
            // T_Datum takes day, month, year in that order, matching the Tag and Monat fields.
            T_Datum VonDatum = new T_Datum(m_XmlRegelVonTag.Value, m_XmlRegelVonMonat.Value, Datum.Jahr);
            T_Datum BisDatum = new T_Datum(m_XmlRegelBisTag.Value, m_XmlRegelBisMonat.Value, Datum.Jahr);

            if ((Datum.Compare(VonDatum) >= 0) && (Datum.Compare(BisDatum) <= 0))
                return m_XmlSommer;
            return m_XmlWinter;


        }

        /// <summary>
        /// Resolves a date to its weekday entry in two steps: season first, then weekday within
        /// that season.
        /// </summary>
        internal XmlElementRegelarbeitszeit GetRegelarbeitszeit(T_Datum Datum)
        {
            XmlElementRegelarbeitszeiten_JahreszeitItem JahreszeitItem = GetRegelarbeitszeit_Jahreszeit(Datum);
            if (JahreszeitItem == null)
                return null;
            return JahreszeitItem.GetRegelarbeitszeit(Datum);
        }

    }


    /// <summary>
    /// One season's set of weekday entries, tagged MO to SA.
    /// </summary>
    public class XmlElementRegelarbeitszeiten_JahreszeitItem : ObbeNex.XMLHelper.XmlElementComplexData
    {
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_MO = "MO";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_DI = "DI";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_MI = "MI";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_DO = "DO";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_FR = "FR";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_SA = "SA";

        /// <summary>
        /// Filled in the constructor so the load/save registration can loop over all six days in
        /// order.
        /// </summary>
        private XmlElementRegelarbeitszeit[] m_Array;
        XmlElementRegelarbeitszeit m_Mo = new XmlElementRegelarbeitszeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_MO);
        XmlElementRegelarbeitszeit m_Di = new XmlElementRegelarbeitszeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_DI);
        XmlElementRegelarbeitszeit m_Mi = new XmlElementRegelarbeitszeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_MI);
        XmlElementRegelarbeitszeit m_Do = new XmlElementRegelarbeitszeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_DO);
        XmlElementRegelarbeitszeit m_Fr = new XmlElementRegelarbeitszeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_FR);
        XmlElementRegelarbeitszeit m_Sa = new XmlElementRegelarbeitszeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_SA);


        public XmlElementRegelarbeitszeiten_JahreszeitItem(string _XmlName) : base(_XmlName)
        {
            // Must run after the field initializers, which it does since those run before the
            // constructor body.
            m_Array = new XmlElementRegelarbeitszeit[] { m_Mo, m_Di, m_Mi, m_Do, m_Fr, m_Sa };
        }

        override protected void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            foreach (XmlElementRegelarbeitszeit RegArbZeit in m_Array)
            {
                base.AddXmlElement(RegArbZeit);
            }
        }

        /// <summary>
        /// Maps GetWochenTag values 1 to 6 to the six stored entries.
        /// </summary>
        internal XmlElementRegelarbeitszeit GetRegelarbeitszeit(T_Datum Datum)
        {
            switch (Datum.GetWochenTag())
            {
                case 1: return m_Mo;
                case 2: return m_Di;
                case 3: return m_Mi;
                case 4: return m_Do;
                case 5: return m_Fr;
                case 6: return m_Sa;
            }
            // Any weekday value other than 1 to 6 yields null, so callers must handle a missing
            // entry.
            return null;
        }


    }
    /// <summary>
    /// One day's rule: start time, working hours and break.
    /// </summary>
    public class XmlElementRegelarbeitszeit : ObbeNex.XMLHelper.XmlElementComplexData
    {
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_ARBEITSBEGINN = "B";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_STUNDEN = "S";
        public static readonly string XMLNAME_STAMMDATENREGELARBEITSZEIT_PAUSENZEIT = "P";

        public ObbeNex.XMLHelper.XmlElementDataValueZeit m_XmlArbeitsbeginn = new ObbeNex.XMLHelper.XmlElementDataValueZeit(XMLNAME_STAMMDATENREGELARBEITSZEIT_ARBEITSBEGINN);
        /// <summary>
        /// Hours and break default to -1 until a value is loaded or set.
        /// </summary>
        public ObbeNex.XMLHelper.XmlElementDataValueDouble m_XmlStunden = new ObbeNex.XMLHelper.XmlElementDataValueDouble(XMLNAME_STAMMDATENREGELARBEITSZEIT_STUNDEN,-1);
        public ObbeNex.XMLHelper.XmlElementDataValueDouble m_XmlPausenzeit = new ObbeNex.XMLHelper.XmlElementDataValueDouble(XMLNAME_STAMMDATENREGELARBEITSZEIT_PAUSENZEIT,-1);


        public XmlElementRegelarbeitszeit(string _XmlName) : base(_XmlName)
        {
        }

        override protected void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlArbeitsbeginn);
            AddXmlElement(m_XmlStunden);
            AddXmlElement(m_XmlPausenzeit);
        }




    }
}
