/*
 * Defines the XML block "Std", which holds four double values for the Lohnminute components, each
 * defaulting to 0.0. The stored document and the web server payload both use this same type, so
 * downloaded data can be assigned directly into the document.
 */
using ObbeNex.XMLHelper;
using DataValueDouble = ObbeNex.XMLHelper.XmlElementDataValueDouble;
using ComplexData = ObbeNex.XMLHelper.XmlElementComplexData;

namespace PelbeRen.StammdatenFensaVo.Base
{
    public class CStammdatenFensaVoXml : ComplexData
    {
        private static readonly String XMLNAME_STAMMDAT = "Std";

        private static readonly String XMLNAME_STAMMDAT_LHNMIN_GEW = "LHNMINGEW";
        private static readonly String XMLNAME_STAMMDAT_LHNMIN_BETRKOST = "LHNMINBK";
        private static readonly String XMLNAME_STAMMDAT_LHNMIN_LOHNGEBKOST = "LHNMINLGK";
        private static readonly String XMLNAME_STAMMDAT_LHNMIN_LOHNKOST = "LHNMINLK";

        public DataValueDouble m_XmlLohnminuteGewinn = new DataValueDouble(XMLNAME_STAMMDAT_LHNMIN_GEW, -1, 0.0);
        public DataValueDouble m_XmlLohnminuteBetriebskosten = new DataValueDouble(XMLNAME_STAMMDAT_LHNMIN_BETRKOST, -1, 0.0);
        public DataValueDouble m_XmlLohnminuteLohngebundeneKosten = new DataValueDouble(XMLNAME_STAMMDAT_LHNMIN_LOHNGEBKOST, -1, 0.0);
        public DataValueDouble m_XmlLohnminuteLohnkosten = new DataValueDouble(XMLNAME_STAMMDAT_LHNMIN_LOHNKOST, -1, 0.0);

        public CStammdatenFensaVoXml() :
            base(XMLNAME_STAMMDAT)
        {
        }

        /// <summary>
        /// All four values are registered on every load and every save regardless of bSave or
        /// Version, so they are always read and written in this order.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlLohnminuteGewinn);
            AddXmlElement(m_XmlLohnminuteBetriebskosten);
            AddXmlElement(m_XmlLohnminuteLohngebundeneKosten);
            AddXmlElement(m_XmlLohnminuteLohnkosten);
        }
    }
}
