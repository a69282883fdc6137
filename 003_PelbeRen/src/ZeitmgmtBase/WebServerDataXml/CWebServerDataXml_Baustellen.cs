/*
 * Describes the XML layout of a web-server data file holding a list of construction-site items
 * plus file info. After the base class has set up its own components, UpdateRootComponents adds
 * both elements to the root.
 */
using PelbeRen.ZeitmgmtBase.XMLElement;
using FenveLio.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.WebServerDataXml
{
    public class CWebServerDataXml_Baustellen : CWebServerDataXml
    {
        public XmlElementBaustellenItemArray m_Daten = new XmlElementBaustellenItemArray();
        public XMLElementFileInfo m_XmlFileInfo = new XMLElementFileInfo();

        public CWebServerDataXml_Baustellen(CDownloadTask _DownloadTask)
            : base(_DownloadTask)
        {
            
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            // The base components are set up first, then the item list and then the file info are
            // added to the same root.
            base.UpdateRootComponents(Root, bSave, Version);

            Root.AddXmlElement(m_Daten);
            Root.AddXmlElement(m_XmlFileInfo);
        }
    }

}
