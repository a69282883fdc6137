/*
 * Holds the holiday data exchanged with the web server: the holiday document and a modified flag,
 * both added to the XML root after the base components on every load or save.
 */
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.WebServerDataXml
{
	public class CWebServerDataXml_Feiertag : WebServerBase.WebServerDataXml.CWebServerDataXml
	{
		public XMLElement.XmlElementFeiertagDoc m_XmlDoc = new XMLElement.XmlElementFeiertagDoc();
		public XmlElementDataValueBoolean m_XmlModified = new XmlElementDataValueBoolean(XMLElement.XmlElementFeiertag.XMLNAME_FEIERTAGARRAY_MODIFIED, false);

		public CWebServerDataXml_Feiertag(CDownloadTask _DownloadTask) : base(_DownloadTask) { }

		public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
		{
			base.UpdateRootComponents(Root, bSave, Version);

			Root.AddXmlElement(m_XmlDoc);
			Root.AddXmlElement(m_XmlModified);
		}
	}
}
