/*
 * Wraps a download's XML payload for one document type. The constructor asks the given
 * CDocumentTyp to create the document data object. UpdateRootComponents then adds that object to
 * the root after the base components, so the data is part of the root's load or save.
 */
using PelbeRen.Dokument.XMLElement;
using ObbeNex.Download;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Dokument.WebServerDataXml
{
    class CWebServerDataXml_Dokument : CWebServerDataXml
    {
        PelbeRen.Dokument.Base.CDocumentTyp m_Typ;
        public PelbeRen.Dokument.XMLElement.XmlElementDokumentDoc m_XmlData;

        public CWebServerDataXml_Dokument(CDownloadTask _DownloadTask, PelbeRen.Dokument.Base.CDocumentTyp _Typ)
            : base(_DownloadTask)
        {
            this.m_Typ = _Typ;
            m_XmlData = _Typ.CreateDaten();
        }
        public override void UpdateRootComponents(ObbeNex.XMLHelper.XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);
            Root.AddXmlElement(m_XmlData);
        }

        protected virtual XmlElementDokumentDoc CreateDaten()
        {
            return new XmlElementDokumentDoc();
        }
    }
}
