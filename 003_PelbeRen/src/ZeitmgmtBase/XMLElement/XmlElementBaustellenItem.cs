/*
 * Holds one construction site record as an XML element with name, status code, ID, cost centre, a
 * note and three nested addresses. Like the other elements here, it registers its child elements
 * through UpdateComponentsForLoadOrSave and offers read-only helpers that turn the stored values
 * into display text. The status is stored as an integer and is only turned into a label by
 * GetZustand.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.XMLElement
{
    public class XmlElementBaustellenItem : XmlElementComplexData
    {
        /// <summary>
        /// Tag of the enclosing list element; XmlElementBaustellenItemArray pairs it with the item
        /// tag below.
        /// </summary>
        public static readonly string XMLNAME_BAUSTELLEARRAY = "BSTAR";
        public static readonly string XMLNAME_BAUSTELLEITEM = "IT";

        public static readonly string XMLNAME_BAUSTELLEITEMNAME = "N";
        public static readonly string XMLNAME_BAUSTELLEZUSTAND = "Z";
        public static readonly string XMLNAME_ID = "ID";
        public static readonly string XMLNAME_KstStelle = "KS";


        public static readonly string XMLName_Anmerkung = "A";

        public static readonly string XMLName_Anschrift_Bau = "AB";
        public static readonly string XMLName_Anschrift_Architekt = "AA";
        public static readonly string XMLName_Anschrift_AufGeber = "AAG";


        /// <summary>
        /// Status codes stored in m_XmlZustand; GetZustand maps each of 0 to 7 to its label.
        /// </summary>
        const int ZUSTAND_Angebot = 0;
        const int ZUSTAND_Zuschlag = 1;
        const int ZUSTAND_Baubeginn = 2;
        const int ZUSTAND_Bau_eingestellt = 3;
        const int ZUSTAND_Bau_beendet = 4;
        const int ZUSTAND_Bau_abgenommen = 5;
        const int ZUSTAND_Rechnung_erstellt = 6;
        const int ZUSTAND_bezahlt = 7;

        public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLNAME_BAUSTELLEITEMNAME);
        /// <summary>
        /// Status defaults to 0, which GetZustand reports as "Angebot".
        /// </summary>
        public XmlElementDataValueInteger m_XmlZustand = new XmlElementDataValueInteger(XMLNAME_BAUSTELLEZUSTAND, 0);
        public XmlElementDataValueInteger m_XmlID = new XmlElementDataValueInteger(XMLNAME_ID, 0);
        /// <summary>
        /// Stored unsigned, and a value of 0 counts as "no cost centre" in m_strItemKstStelle.
        /// </summary>
        public XmlElementDataValueUnsignedInteger m_XmlKostenstelle = new XmlElementDataValueUnsignedInteger(XMLNAME_KstStelle, 0);
        public XmlElementDataValueString m_XmlAnmerkung = new XmlElementDataValueString(XMLName_Anmerkung);

        /// <summary>
        /// Each nested address element carries its own tag, so the three addresses stay apart in
        /// the XML even though they share one type.
        /// </summary>
        public XmlElementBstAnschrift m_XmlAnschrift_Bau = new XmlElementBstAnschrift(XMLName_Anschrift_Bau);
        public XmlElementBstAnschrift m_XmlAnschrift_Architekt = new XmlElementBstAnschrift(XMLName_Anschrift_Architekt);
        public XmlElementBstAnschrift m_XmlAnschrift_AufGeber = new XmlElementBstAnschrift(XMLName_Anschrift_AufGeber);


        public XmlElementBaustellenItem()
            : base(XMLNAME_BAUSTELLEITEM)
        {
        }

        /// <summary>
        /// Registers every child element with the base class; bSave and Version are not read, so
        /// the same set is registered for loading and saving and for every version.
        /// </summary>
        override protected void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.AddXmlElement(m_XmlName);
            base.AddXmlElement(m_XmlZustand);
            base.AddXmlElement(m_XmlID);
            base.AddXmlElement(m_XmlKostenstelle);
            base.AddXmlElement(m_XmlAnmerkung);

            base.AddXmlElement(m_XmlAnschrift_Bau);
            base.AddXmlElement(m_XmlAnschrift_Architekt);
            base.AddXmlElement(m_XmlAnschrift_AufGeber);
        


        }


        /// <summary>
        /// True only for status 2 (Baubeginn); later states such as 3 or 4 give false.
        /// </summary>
        public bool imBau
        {
            get
            {
                return this.m_XmlZustand.Value == ZUSTAND_Baubeginn;
            }
        }

        /// <summary>
        /// Returns an empty string for cost centre 0, otherwise the number in decimal, e.g. 4711
        /// gives "4711".
        /// </summary>
        public string m_strItemKstStelle
        {
            get
            {
                if (this.m_XmlKostenstelle.Value == 0)
                    return "";

                return string.Format("{0}", this.m_XmlKostenstelle.Value);
            }
        }

        /// <summary>
        /// Adds the cost centre in brackets when there is one: name "Halle" with 4711 gives "Halle
        /// (4711)", with 0 just "Halle".
        /// </summary>
        public string m_strNameMitKstStelle
        {
            get
            {
                string KstStelle = this.m_strItemKstStelle;
                if (string.IsNullOrEmpty(KstStelle))
                    return m_XmlName.Value;

                return m_XmlName.Value + " (" + KstStelle + ")";
            }
        }




        /// <summary>
        /// Maps the stored status code to its German label; the switch covers exactly the codes 0
        /// to 7.
        /// </summary>
        public string GetZustand()
        {
            switch (m_XmlZustand.Value)
            {
                case ZUSTAND_Angebot:
                    return "Angebot";

                case ZUSTAND_Zuschlag:
                    return "Zuschlag";

                case ZUSTAND_Baubeginn:
                    return "Baubeginn";

                case ZUSTAND_Bau_eingestellt:
                    return "Bau eingestellt";

                case ZUSTAND_Bau_beendet:
                    return "Bau beendet";

                case ZUSTAND_Bau_abgenommen:
                    return "Bau abgenommen";

                case ZUSTAND_Rechnung_erstellt:
                    return "Rechnung erstellt";

                case ZUSTAND_bezahlt:
                    return "bezahlt";

            }

            // Any code outside 0 to 7, e.g. 9 or -1, falls through to this marker.
            return "???";
        }

    }
}
