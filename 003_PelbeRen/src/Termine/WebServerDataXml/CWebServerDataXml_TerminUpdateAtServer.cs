/*
 * Holds the server's reply to an appointment update. The reply is a result element with a success
 * flag, an error text and a warning text, added to the XML root after the base components, so the
 * caller reads m_Result once the exchange has run.
 */
using PelbeRen.Termine.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.WebServerDataXml
{
	public class CWebServerDataXml_TerminUpdateAtServer : WebServerBase.WebServerDataXml.CWebServerDataXml
	{
		public const string XMLName_UpdateAtServer_Result = "R";
		public const string XMLName_UpdateAtServer_Success = "S";
		public const string XMLName_UpdateAtServer_Fehler = "F";
		public const string XMLName_UpdateAtServer_Warnung = "W";
		/// <summary>
		/// Result element; its three children are registered in the same order for both loading and
		/// saving.
		/// </summary>
		public class CResultData : XmlElementComplexData
		{
			public CResultData() : base(XMLName_UpdateAtServer_Result)
			{
			}
			protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
			{
				AddXmlElement(m_XmlSuccess);
				AddXmlElement(m_XmlFehler);
				AddXmlElement(m_XmlWarnung);
			}

			/// <summary>
			/// Success defaults to false, so a reply without this element counts as not successful.
			/// </summary>
			public XmlElementDataValueBoolean m_XmlSuccess = new XmlElementDataValueBoolean(XMLName_UpdateAtServer_Success, false);
			public XmlElementDataValueString m_XmlFehler = new XmlElementDataValueString(XMLName_UpdateAtServer_Fehler);
			public XmlElementDataValueString m_XmlWarnung = new XmlElementDataValueString(XMLName_UpdateAtServer_Warnung);
		}
		public CResultData m_Result = new CResultData();

		public CWebServerDataXml_TerminUpdateAtServer(CDownloadTask _DownloadTask) : base(_DownloadTask) { }
		public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
		{
			base.UpdateRootComponents(Root, bSave, Version);
			Root.AddXmlElement(m_Result);
		}
	}
}
