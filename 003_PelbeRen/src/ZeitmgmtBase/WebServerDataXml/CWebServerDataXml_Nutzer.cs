/*
 * Describes the XML layout of a web-server data file holding a list of user items plus file info.
 * UpdateRootComponents adds both to the root after the base class has set up its own components.
 */
using PelbeRen.Nutzer.XMLElement;
using FenveLio.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.WebServerDataXml
{
    public class CWebServerDataXml_Nutzer : CWebServerDataXml
    {
        public XmlElementNutzerItemArray m_Daten = new XmlElementNutzerItemArray();
        public XMLElementFileInfo m_XmlFileInfo = new XMLElementFileInfo();

        public CWebServerDataXml_Nutzer(CDownloadTask _DownloadTask)
            : base(_DownloadTask)
        {
            
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            // Base components come first, followed by the user item list and then the file info.
            base.UpdateRootComponents(Root, bSave, Version);

            Root.AddXmlElement(m_Daten);
            Root.AddXmlElement(m_XmlFileInfo);
        }
    }
}
