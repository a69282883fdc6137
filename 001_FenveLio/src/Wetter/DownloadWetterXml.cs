/*
 * Defines the XML data model for a weather download and the list items built from it.
 * WebServerDataXml_Wetter is the root data object: after its base components it registers a list
 * of available providers and one XmlWetterErgebnis. XmlWetterErgebnis registers its own fields and
 * two lists: forecast entries, and icon items that those entries reference by index. WetterItem
 * wraps one forecast entry together with its whole result and its resolved icon, and turns the raw
 * values into display strings for a list view.
 */
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System.Text;

namespace FenveLio.Wetter
{
    public class WebServerDataXml_Wetter : WebServerBase.WebServerDataXml.CWebServerDataXml
    {
        /// <summary>
        /// Short element tag under which the provider list is read and written; the other private
        /// and public tag constants in this file follow the same pattern.
        /// </summary>
        private static readonly string XMLName_Wetter_VerfuegbareProvider = "VP";
        public XmlElementValueList_ComplexData<XmlWetterProvider> m_XmlVerfuegbareProvider = new XmlElementValueList_ComplexData<XmlWetterProvider>(XMLName_Wetter_VerfuegbareProvider);

        public XmlWetterErgebnis m_XmlWetterErgebnis = new XmlWetterErgebnis(XmlWetterErgebnis.XMLName_Wetter_ResultItem);

        public WebServerDataXml_Wetter(CDownloadTask _DownloadTask) : base(_DownloadTask) { }

        /// <summary>
        /// Calls the base first so its components are registered, then adds the provider list and
        /// the weather result to the root; bSave is not checked, so both are added for loading and
        /// for saving alike.
        /// </summary>
        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);

            Root.AddXmlElement(m_XmlVerfuegbareProvider);
            Root.AddXmlElement(m_XmlWetterErgebnis);
        }

        /// <summary>
        /// Linear search through the available providers that returns the first entry for which
        /// CCompare.CompareNoCase reports 0 against Name; returns null on an empty list or when
        /// nothing matches. PageWetter uses it to find the provider named in the current result.
        /// </summary>
        internal XmlWetterProvider? GetProvider(string Name)
        {
            foreach (XmlWetterProvider aXmlWetterProvider in m_XmlVerfuegbareProvider.GetList())
            {
                if (CCompare.CompareNoCase(aXmlWetterProvider.m_XmlName.Value, Name) == 0)
                {
                    return aXmlWetterProvider;
                }
            }
            return null;
        }
    }



    /// <summary>
    /// Display wrapper for one forecast entry: it keeps the owning page, the whole result (for the
    /// station name), the entry itself and its icon, which is null when the entry's icon index was
    /// out of range.
    /// </summary>
    public class WetterItem : CListViewItem
    {
        PageWetter m_PageWetter;

        public XmlWetterErgebnis m_SrcDaten;
        public XmlWetterErgebnisItem m_Daten;
        public XmlWetterErgebnisIconItem? m_Icon;

        internal WetterItem(PageWetter _PageWetter, XmlWetterErgebnis _SrcDaten, XmlWetterErgebnisItem _Daten, XmlWetterErgebnisIconItem? _Icon)
        {
            m_PageWetter = _PageWetter;
            m_SrcDaten = _SrcDaten;
            m_Daten = _Daten;
            m_Icon = _Icon;
        }

        /// <summary>
        /// Text für Ort
        /// </summary>
        public string m_OrtText
        {
            get { return m_SrcDaten.m_XmlStationName.Value; }
        }

        /// <summary>
        /// Bestimmt ob das Ortelement angegeben werden soll
        /// </summary>
        public bool m_OrtVisible
        {
            // Delegates to the page, so whether each entry repeats the place is decided per page
            // type; PageWetter returns false by default.
            get
            {
                return m_PageWetter.OrtJeWetterItemVisible();
            }
        }


        /// <summary>
        /// Starts with the weekday short text and the date, then appends a time only when the entry
        /// does not span the whole day: from 0:00 to 23:59 gives just weekday and date. If from and
        /// to compare equal, one time is appended; otherwise both are appended joined by a hyphen,
        /// e.g. from 6:00 to 12:00.
        /// </summary>
        public string m_ZeitText
        {
            get
            {
                StringBuilder sb = new StringBuilder("");
                sb.Append(m_Daten.m_XmlDatum.Value.GetWochentagKurztext());
                sb.AppendFormat(" {0}", m_Daten.m_XmlDatum.Value.ToStringShortYear());

                if (m_Daten.m_XmlZeitFrom.Value.Stunde != 0 || m_Daten.m_XmlZeitFrom.Value.Minute != 0 ||
                    m_Daten.m_XmlZeitTo.Value.Stunde != 23 || m_Daten.m_XmlZeitTo.Value.Minute != 59)
                {
                    if (m_Daten.m_XmlZeitFrom.Value.Compare(m_Daten.m_XmlZeitTo.Value) == 0)
                    {
                        sb.AppendFormat(" {0}", m_Daten.m_XmlZeitFrom.Value.ToString());
                    }
                    else
                    {
                        sb.AppendFormat(" {0}-{1}", m_Daten.m_XmlZeitFrom.Value.ToString(), m_Daten.m_XmlZeitTo.Value.ToString());
                    }
                }

                return sb.ToString();
            }
        }

        public string m_IconBase64
        {
            get
            {
                // Entries without a resolved icon yield an empty string, so the list never reads
                // through a null icon.
                if (m_Icon == null)
                {
                    return "";
                }
                return m_Icon.m_XmlWetterIconBase64.Value;
            }
        }

        public string m_TemperaturText
        {
            get
            {
                // When CCompare.Compare with the 0.1 argument reports both bounds as equal, a
                // single value is shown; otherwise a range. Values are rounded to whole numbers,
                // e.g. 12.4 and 15.6 with unit °C give "12°C - 16°C".
                if (CCompare.Compare(m_Daten.m_XmlTemperaturVon.Value, m_Daten.m_XmlTemperaturBis.Value, 0.1) == 0)
                {
                    return string.Format("{0:0}{1}", m_Daten.m_XmlTemperaturVon.Value, m_Daten.m_XmlTemperaturEinheit.Value);
                }
                return string.Format("{0:0}{1} - {2:0}{3}", m_Daten.m_XmlTemperaturVon.Value, m_Daten.m_XmlTemperaturEinheit.Value, m_Daten.m_XmlTemperaturBis.Value, m_Daten.m_XmlTemperaturEinheit.Value);
            }
        }

        public string m_RegenText
        {
            get
            {
                // Same single-value-or-range rule as the temperature, but with one decimal and a
                // space before the unit, e.g. 0 and 2.36 give "0.0 <unit> - 2.4 <unit>".
                if (CCompare.Compare(m_Daten.m_XmlNiederschlagVon.Value, m_Daten.m_XmlNiederschlagBis.Value, 0.1) == 0)
                {
                    return string.Format("{0:0.0} {1}", m_Daten.m_XmlNiederschlagVon.Value, m_Daten.m_XmlNiederschlagEinheit.Value);
                }
                return string.Format("{0:0.0} {1} - {2:0.0} {3}", m_Daten.m_XmlNiederschlagVon.Value, m_Daten.m_XmlNiederschlagEinheit.Value, m_Daten.m_XmlNiederschlagBis.Value, m_Daten.m_XmlNiederschlagEinheit.Value);
            }
        }

        public string m_LuftdruckText
        {
            get
            {
                // The "00" format drops decimals and pads to at least two integer digits, e.g.
                // 1013.4 becomes "1013" followed by the unit.
                return string.Format("{0:00} {1}", m_Daten.m_XmlLuftdruckHoehe.Value, m_Daten.m_XmlLuftdruckEinheit.Value);
            }
        }

        public string m_LuftfeuchtigkeitText
        {
            get
            {
                return string.Format("{0:0} {1}", m_Daten.m_XmlLuftfeuchtigkeitHoehe.Value, m_Daten.m_XmlLuftfeuchtigkeitEinheit.Value);
            }
        }

        public string m_WindText
        {
            get
            {
                // The speed is rounded to a whole number and the unit text is fixed as km/h, so
                // the stored value must already be in kilometres per hour; the direction is
                // appended as stored.
                return string.Format("{0:0} km/h {1}", m_Daten.m_XmlWindGeschwindigkeitInKm.Value, m_Daten.m_XmlWindRichtung.Value);
            }
        }
    }



    /// <summary>
    /// One weather response: error text, station name, the provider and action that produced it,
    /// the forecast entries and the icon list those entries index into.
    /// </summary>
    public class XmlWetterErgebnis : XmlElementComplexData
    {
        public const string XMLName_Wetter_ResultItem = "WR";

        private static readonly string XMLName_WetterErgebnis_Item = "W";
        private static readonly string XMLName_WetterErgebnis_IconItem = "I";

        public const string XMLName_WetterErgebnis_Provider = "P";
        public const string XMLName_WetterErgebnis_Aktion = "A";
        public const string XMLName_WetterErgebnis_Fehlermeldung = "F";
        public const string XMLName_WetterErgebnis_StationName = "SN";

        public XmlElementDataValueString m_XmlFehlermeldung = new XmlElementDataValueString(XMLName_WetterErgebnis_Fehlermeldung);
        public XmlElementDataValueString m_XmlStationName = new XmlElementDataValueString(XMLName_WetterErgebnis_StationName);

        public XmlElementDataValueString m_XmlProvider = new XmlElementDataValueString(XMLName_WetterErgebnis_Provider);
        public XmlElementDataValueString m_XmlAktion = new XmlElementDataValueString(XMLName_WetterErgebnis_Aktion);

        public XmlElementValueList_ComplexData<XmlWetterErgebnisItem> m_XmlItemArray = new XmlElementValueList_ComplexData<XmlWetterErgebnisItem>(XMLName_WetterErgebnis_Item);
        public XmlElementValueList_ComplexData<XmlWetterErgebnisIconItem> m_XmlIconItemArray = new XmlElementValueList_ComplexData<XmlWetterErgebnisIconItem>(XMLName_WetterErgebnis_IconItem);

        public XmlWetterErgebnis(string _Name = XmlWetterErgebnis.XMLName_Wetter_ResultItem) : base(_Name) { }

        /// <summary>
        /// Registers every field and both lists; bSave and Version are not consulted, so loading
        /// and saving use the same set.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlFehlermeldung);
            AddXmlElement(m_XmlStationName);

            AddXmlElement(m_XmlProvider);
            AddXmlElement(m_XmlAktion);

            AddXmlElement(m_XmlItemArray);
            AddXmlElement(m_XmlIconItemArray);
        }
    }



    /// <summary>
    /// One icon that any number of forecast entries can point to by index, stored as Base64 text
    /// plus its extension.
    /// </summary>
    public class XmlWetterErgebnisIconItem : XmlElementComplexData
    {
        private static readonly string XMLName_WetterErgebnisItem_WetterIconBase64 = "IC";
        private static readonly string XMLName_WetterErgebnisItem_WetterIconExtension = "IE";

        internal XmlElementDataValueString m_XmlWetterIconBase64 = new XmlElementDataValueString(XMLName_WetterErgebnisItem_WetterIconBase64);
        internal XmlElementDataValueString m_XmlWetterIconExtension = new XmlElementDataValueString(XMLName_WetterErgebnisItem_WetterIconExtension);

        public XmlWetterErgebnisIconItem() : base("") { }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlWetterIconBase64);
            AddXmlElement(m_XmlWetterIconExtension);
        }
    }
}
