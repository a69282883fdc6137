/*
 * XML element named Result whose only child is a URL string value, which is registered on every
 * load or save, whatever the direction or version.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace FenveLio.XMLElement
{
    public class XMLElement_FileDownloadLink_Result : XmlElementComplexData
    {
        private const string XMLName_Result = "Result";
        private const string XMLName_URL = "URL";
        public XmlElementDataValueString m_XmlURL = new XmlElementDataValueString(XMLName_URL);


        public XMLElement_FileDownloadLink_Result() : base(XMLName_Result)
        {
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlURL);
        }
    }
}
