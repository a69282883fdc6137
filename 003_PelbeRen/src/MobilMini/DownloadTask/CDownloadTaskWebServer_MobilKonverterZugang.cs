/*
 * Download task whose command is "XamMobilKonverterZugang" and whose payload is a
 * CWebServerDataXml_MobilKonverterZugang, created on first request and kept for later use.
 */
using PelbeRen.MobilMini.WebServerDataXml;
using ObbeNex.Base;
using ObbeNex.Download;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.MobilMini.DownloadTask
{
	public class CDownloadTaskWebServer_MobilKonverterZugang : CDownloadTaskWebServer_XmlDoc
	{
		public CWebServerDataXml_MobilKonverterZugang m_XmlData = null;

		protected override string GetCommand()
		{
			return "XamMobilKonverterZugang";
		}
		protected override CWebServerDataXml GetData()
		{
			// Created once and reused, so repeated calls return the same payload object.
			if (m_XmlData == null)
			{
				m_XmlData = new CWebServerDataXml_MobilKonverterZugang(this);
			}
			return m_XmlData;
		}

		/// <summary>
		/// m_XmlData is set only by GetData, so calling this first throws NullReferenceException.
		/// </summary>
		internal void InitWebServerZugangsdaten()
		{
			m_XmlData.InitWebServerZugangsdaten();
		}
	}
}
