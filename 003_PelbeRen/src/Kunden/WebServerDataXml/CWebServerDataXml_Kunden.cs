/*
 * Holds the data for a customer download task: one customer document element, which is registered
 * after the base components whenever the root's components are rebuilt for load or save.
 */
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Pages;
using ObbeNex.Download;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Kunden.WebServerDataXml
{
    class CWebServerDataXml_Kunden : CWebServerDataXml
    {
		public XmlElementKundenDoc m_XmlKundenDoc = new XmlElementKundenDoc();

		public CWebServerDataXml_Kunden( CDownloadTask _DownloadTask ) : base(_DownloadTask)
		{
		}

		public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
		{
			base.UpdateRootComponents(Root, bSave, Version);
			Root.AddXmlElement(m_XmlKundenDoc);
		}
	}
}
