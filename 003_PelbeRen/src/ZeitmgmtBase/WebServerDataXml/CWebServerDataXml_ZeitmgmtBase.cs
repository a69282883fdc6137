/*
 * Extends the value-list payload for time items of type T with a boolean element named
 * ZeitlisteModified, which is false by default.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.WebServerDataXml
{
    public class CWebServerDataXml_ZeitmgmtBase<T>
        : CWebServerDataXml_ValueList_ComplexData<T>
        where T : XmlElementZeitItemBase, new()
    {
        private const string XMLName_Zeitliste_Modified = "ZeitlisteModified";

        /// <summary>
        /// The element name comes from the constant above, so reading and writing use the same key.
        /// </summary>
        public XmlElementDataValueBoolean m_XmlZeitliste_Modified = new XmlElementDataValueBoolean(CWebServerDataXml_ZeitmgmtBase<T>.XMLName_Zeitliste_Modified, false);

        public CWebServerDataXml_ZeitmgmtBase(CDownloadTask _DownloadTask, XmlElementValueList_ComplexData<T> _Data)
            : base(_DownloadTask, _Data)
        {
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);
            Root.AddXmlElement(m_XmlZeitliste_Modified);
        }
    }
}
