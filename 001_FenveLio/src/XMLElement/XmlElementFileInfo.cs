/*
 * XML element named FileInfo that carries one boolean, SrcIsOlder, which defaults to false.
 */
using ObbeNex.XMLHelper;

namespace FenveLio.XMLElement
{
    public class XMLElementFileInfo: XmlElementComplexData
    {
        public static readonly string XMLName_FileInfo = "FileInfo";
        /// <summary>
        /// The name declared below is already set here, because static fields are initialised
        /// before any instance exists.
        /// </summary>
        public XmlElementDataValueBoolean m_XmlSrcIsOlder = new XmlElementDataValueBoolean(XMLName_SrcIsOlder, false);
        public static readonly string XMLName_SrcIsOlder = "SrcIsOlder";

        public XMLElementFileInfo() : base(XMLName_FileInfo)
        {
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlSrcIsOlder);
        }

    }
}
