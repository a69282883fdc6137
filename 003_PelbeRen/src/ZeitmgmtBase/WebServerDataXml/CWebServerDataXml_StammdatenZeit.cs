/*
 * Download payload for time-management master data: file info, regular working times, activities
 * and the time-management master record, each created empty at construction.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using FenveLio.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.ZeitmgmtBase.WebServerDataXml
{
    public class CWebServerDataXml_StammdatenZeit : CWebServerDataXml
    {
        public XMLElementFileInfo m_XmlFileInfo = new XMLElementFileInfo();
        public XmlElementRegelarbeitszeitenStammdatenItem m_DatenRegelarbeitszeiten = new XmlElementRegelarbeitszeitenStammdatenItem();
        public XmlElementTaetigkeitenItemArray m_DatenTaetigkeiten = new XmlElementTaetigkeitenItemArray();
        public CStammdatenZeitmgmtXml m_StammdatenZeitmgmtXml = new CStammdatenZeitmgmtXml();

        public CWebServerDataXml_StammdatenZeit(CDownloadTask _DownloadTask)
            : base(_DownloadTask)
        {
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            // The base elements are registered first, followed by the four elements here in a
            // fixed order; bSave and Version are passed only to the base.
            base.UpdateRootComponents(Root, bSave, Version);
            Root.AddXmlElement(m_XmlFileInfo);
            Root.AddXmlElement(m_DatenRegelarbeitszeiten);
            Root.AddXmlElement(m_DatenTaetigkeiten);
            Root.AddXmlElement(m_StammdatenZeitmgmtXml);
        }
    }
}
