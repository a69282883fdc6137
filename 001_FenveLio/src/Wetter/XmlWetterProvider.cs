/*
 * XML element for a weather provider. It holds the provider name under N and a list of available
 * action strings under WA, and both are registered on every load and save.
 */
using System;
using ObbeNex.XMLHelper;

namespace FenveLio.Wetter
{
    public class XmlWetterProvider : XmlElementComplexData
    {
        private static readonly String XMLName_Wetter_Provider_Name = "N";
        public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLName_Wetter_Provider_Name);
        private static readonly String XMLName_Wetter_Provider_VerfuegbareAktionen = "WA";
        public XmlElementValueList_String m_XmlAktionen = new XmlElementValueList_String(XMLName_Wetter_Provider_VerfuegbareAktionen);

        public XmlWetterProvider()
            : base("")
        {

        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlName);
            AddXmlElement(m_XmlAktionen);
        }
    }
}
