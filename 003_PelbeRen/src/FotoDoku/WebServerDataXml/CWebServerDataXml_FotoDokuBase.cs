/*
 * Base for server data whose XML root also carries a result element. The base root components are
 * registered first, then the result element. GetID returns that element's result text, or null
 * when the element reference is null.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.FotoDoku.WebServerDataXml
{
    class CWebServerDataXml_FotoDokuBase : CWebServerDataXml
    {
        public XmlElement_FotoDoku_WebServerResult m_Data = new XmlElement_FotoDoku_WebServerResult();

        public CWebServerDataXml_FotoDokuBase(CDownloadTask _DownloadTask) : base(_DownloadTask)
        {
        }

        public override void UpdateRootComponents(XmlElementRoot Root,
            bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);
            Root.AddXmlElement(this.m_Data);
        }


        public string GetID()
        {
            if (this.m_Data != null)
                return this.m_Data.GetID();

            return null;
        }
    }
}
