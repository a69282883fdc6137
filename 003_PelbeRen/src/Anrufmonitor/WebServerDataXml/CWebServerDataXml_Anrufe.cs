/*
 * Download payload for the call list: it adds the call array to the XML root after the base
 * components, so the array is read or written together with them.
 */
using PelbeRen.Anrufmonitor.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Anrufmonitor.WebServerDataXml
{
    public class CWebServerDataXml_Anrufe : CWebServerDataXml
    {
        public XmlElementAnrufItemArray m_Anrufe = new XmlElementAnrufItemArray();
        public CWebServerDataXml_Anrufe(CDownloadTask _DownloadTask)
            : base(_DownloadTask)
        {
        }
        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);
            // Must follow the base call so the call list comes after the base components in the
            // root.
            Root.AddXmlElement(m_Anrufe);
        }
    }
}
