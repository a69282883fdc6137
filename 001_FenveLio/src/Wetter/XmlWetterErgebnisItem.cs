/*
 * XML item for one weather result. It holds a date, a time range, temperature, wind, air pressure,
 * humidity and precipitation values with their units, and an icon reference, each under a short
 * element name. UpdateComponentsForLoadOrSave registers all sixteen elements on every load and
 * save in a fixed order, whatever bSave or Version are.
 */
using ObbeNex.XMLHelper;
using System;

namespace FenveLio.Wetter
{
    public class XmlWetterErgebnisItem : XmlElementComplexData
    {
        private static readonly String XMLName_WetterErgebnisItem_Datum = "DT";
        /// <summary>
        /// The date sits under DT, and ZF and ZT hold the start and end time of the period.
        /// </summary>
        internal XmlElementDataValueDatum m_XmlDatum = new XmlElementDataValueDatum(XMLName_WetterErgebnisItem_Datum);

        private static readonly String XMLName_WetterErgebnisItem_ZeitFrom = "ZF";
        internal XmlElementDataValueZeit m_XmlZeitFrom = new XmlElementDataValueZeit(XMLName_WetterErgebnisItem_ZeitFrom);

        private static readonly String XMLName_WetterErgebnisItem_ZeitTo = "ZT";
        internal XmlElementDataValueZeit m_XmlZeitTo = new XmlElementDataValueZeit(XMLName_WetterErgebnisItem_ZeitTo);

        private static readonly String XMLName_WetterErgebnisItem_TemperaturVon = "TF";
        /// <summary>
        /// Every measurement pairs a numeric value with a separate unit string; for example,
        /// temperature uses TF and TB for the range and TE for the unit. All double elements get -1
        /// as second constructor argument.
        /// </summary>
        internal XmlElementDataValueDouble m_XmlTemperaturVon = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_TemperaturVon,-1);

        private static readonly String XMLName_WetterErgebnisItem_TemperaturBis = "TB";
        internal XmlElementDataValueDouble m_XmlTemperaturBis = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_TemperaturBis,-1);

        private static readonly String XMLName_WetterErgebnisItem_TemperaturEinheit = "TE";
        internal XmlElementDataValueString m_XmlTemperaturEinheit = new XmlElementDataValueString(XMLName_WetterErgebnisItem_TemperaturEinheit);

        private static readonly String XMLName_WetterErgebnisItem_WindRichtung = "WR";
        /// <summary>
        /// The wind direction name is declared before the speed, but its field comes after; the
        /// order that counts is the one in UpdateComponentsForLoadOrSave, which is speed, then
        /// direction.
        /// </summary>
        private static readonly String XMLName_WetterErgebnisItem_WindGeschwindigkeitInKm = "WG";
        internal XmlElementDataValueDouble m_XmlWindGeschwindigkeitInKm = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_WindGeschwindigkeitInKm, -1);

        internal XmlElementDataValueString m_XmlWindRichtung = new XmlElementDataValueString(XMLName_WetterErgebnisItem_WindRichtung);

        private static readonly String XMLName_WetterErgebnisItem_LuftdruckHoehe = "DH";
        internal XmlElementDataValueDouble m_XmlLuftdruckHoehe = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_LuftdruckHoehe, -1);

        private static readonly String XMLName_WetterErgebnisItem_LuftdruckEinheit = "DE";
        internal XmlElementDataValueString m_XmlLuftdruckEinheit = new XmlElementDataValueString(XMLName_WetterErgebnisItem_LuftdruckEinheit);

        private static readonly String XMLName_WetterErgebnisItem_LuftfeuchtigkeitHoehe = "FH";
        internal XmlElementDataValueDouble m_XmlLuftfeuchtigkeitHoehe = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_LuftfeuchtigkeitHoehe, -1);

        private static readonly String XMLName_WetterErgebnisItem_LuftfeuchtigkeitEinheit = "FE";
        internal XmlElementDataValueString m_XmlLuftfeuchtigkeitEinheit = new XmlElementDataValueString(XMLName_WetterErgebnisItem_LuftfeuchtigkeitEinheit);


        private static readonly String XMLName_WetterErgebnisItem_NiederschlagVon = "NV";
        internal XmlElementDataValueDouble m_XmlNiederschlagVon = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_NiederschlagVon, -1);

        private static readonly String XMLName_WetterErgebnisItem_NiederschlagBis = "NB";
        internal XmlElementDataValueDouble m_XmlNiederschlagBis = new XmlElementDataValueDouble(XMLName_WetterErgebnisItem_NiederschlagBis, -1);

        private static readonly String XMLName_WetterErgebnisItem_NiederschlagEinheit = "NE";
        internal XmlElementDataValueString m_XmlNiederschlagEinheit = new XmlElementDataValueString(XMLName_WetterErgebnisItem_NiederschlagEinheit);

        private static readonly String XMLName_WetterErgebnisItem_WetterIconReferenz = "IR";
        /// <summary>
        /// The icon reference is the only integer element, and it gets 0 as second argument instead
        /// of -1.
        /// </summary>
        internal XmlElementDataValueInteger m_XmlWetterIconReferenz = new XmlElementDataValueInteger(XMLName_WetterErgebnisItem_WetterIconReferenz, 0);


        /// <summary>
        /// Built with an empty name of its own; the names are on the child elements.
        /// </summary>
        public XmlWetterErgebnisItem()
            : base("")
        {

        }

        /// <summary>
        /// Changing a short name such as DT, or a field's element type, changes what is written, so
        /// data saved under the old name would no longer match this element.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlDatum);
            AddXmlElement(m_XmlZeitFrom);
            AddXmlElement(m_XmlZeitTo);
            AddXmlElement(m_XmlTemperaturVon);
            AddXmlElement(m_XmlTemperaturBis);
            AddXmlElement(m_XmlTemperaturEinheit);
            AddXmlElement(m_XmlWindGeschwindigkeitInKm);
            AddXmlElement(m_XmlWindRichtung);
            AddXmlElement(m_XmlLuftdruckHoehe);
            AddXmlElement(m_XmlLuftdruckEinheit);
            AddXmlElement(m_XmlLuftfeuchtigkeitHoehe);
            AddXmlElement(m_XmlLuftfeuchtigkeitEinheit);
            AddXmlElement(m_XmlNiederschlagVon);
            AddXmlElement(m_XmlNiederschlagBis);
            AddXmlElement(m_XmlNiederschlagEinheit);
            AddXmlElement(m_XmlWetterIconReferenz);
        }

    }
}
