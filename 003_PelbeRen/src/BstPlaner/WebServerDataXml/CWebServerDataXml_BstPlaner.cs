/*
 * Adds the planner item list to the root of the data exchanged with the web server. The list is
 * created on first use through the overridable CreateBstPlanerDoc. UpdateRootComponents registers
 * it after the base components, for both loading and saving.
 */
using System;
using PelbeRen.BstPlaner.XMLElement;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.BstPlaner.WebServerDataXml
{
    public class CWebServerDataXml_BstPlaner : CWebServerDataXml
    {
        /// <summary>
        /// Public backing field; reading m_XmlBstPlanerDoc creates the list while this is still
        /// null.
        /// </summary>
        public XmlElementBstPlanerDoc _XmlBstPlanerDoc = null;
        public XmlElementBstPlanerDoc m_XmlBstPlanerDoc
        {
            get
            {
                if (_XmlBstPlanerDoc == null)
                {
                    _XmlBstPlanerDoc = CreateBstPlanerDoc();
                }
                return _XmlBstPlanerDoc;
            }
        }

        public CWebServerDataXml_BstPlaner(CDownloadTask _DownloadTask) : base(_DownloadTask)
        {
        }

        protected virtual XmlElementBstPlanerDoc CreateBstPlanerDoc()
        {
            return new XmlElementBstPlanerDoc();
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);
            Root.AddXmlElement(m_XmlBstPlanerDoc);
        }
    }
}
