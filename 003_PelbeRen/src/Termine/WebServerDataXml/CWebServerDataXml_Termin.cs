/*
 * Holds the appointment document exchanged with the web server, added to the XML root after the
 * base components.
 */
using ObbeNex.Download;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.WebServerDataXml
{
	public class CWebServerDataXml_Termin : WebServerBase.WebServerDataXml.CWebServerDataXml
	{
		public XMLElement.XmlElementTerminDoc m_XmlTerminDoc = new XMLElement.XmlElementTerminDoc();

		public CWebServerDataXml_Termin(CDownloadTask _DownloadTask) : base(_DownloadTask) { }
		public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
		{
			base.UpdateRootComponents(Root, bSave, Version);

			Root.AddXmlElement(m_XmlTerminDoc);
		}
	}
}
