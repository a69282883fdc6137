/*
 * Adds a material document to the XML payload of a download task, attaching it to the root after
 * the base components so the root also carries the material list.
 */
using PelbeRen.Material.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Material.WebServerDataXml
{
	class CWebServerDataXml_Material : CWebServerDataXml
	{
		public XmlElementMaterialDoc m_XmlMaterialDoc = new XmlElementMaterialDoc();

		public CWebServerDataXml_Material(CDownloadTask _DownloadTask) : base(_DownloadTask) { }

		public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
		{
			base.UpdateRootComponents(Root, bSave, Version);
			Root.AddXmlElement(m_XmlMaterialDoc);
		}
	}
}
