/*
 * Server file-list data that adds a boolean element named HasNewFiles, default false, to the XML
 * root after the base list's own root components, so it is read or written together with them.
 */
using PelbeRen;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.FotoDoku.WebServerDataXml
{
    public class CWebServerDataXml_FilenameListBase : CWebServerDataXml_Dateiliste
    {
        public XmlElementDataValueBoolean m_XmlModified = new XmlElementDataValueBoolean("HasNewFiles", false);

        public CWebServerDataXml_FilenameListBase(ObbeNex.Download.CDownloadTask _DownloadTask) : base(_DownloadTask)
        {
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);

            Root.AddXmlElement(m_XmlModified);
        }
    }
}
