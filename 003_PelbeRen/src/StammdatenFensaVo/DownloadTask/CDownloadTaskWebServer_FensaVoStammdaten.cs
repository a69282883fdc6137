/*
 * Download task for the basic master data. It uses a fixed command string and supplies one
 * CWebServerDataXml_FensaVoStammdaten, which is created on the first GetData call and reused
 * afterwards, so m_XmlData stays null until then.
 */
using PelbeRen.StammdatenFensaVo.WebServerDataXml;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.StammdatenFensaVo.DownloadTask
{
    public class CDownloadTaskWebServer_FensaVoStammdaten : CDownloadTaskWebServer_XmlDoc
    {
        public CWebServerDataXml_FensaVoStammdaten? m_XmlData;

        protected override String GetCommand()
        {
            return "XamMFDStd";
        }

        protected override CWebServerDataXml GetData()
        {
            if (m_XmlData == null)
                m_XmlData = new CWebServerDataXml_FensaVoStammdaten(this);
            return m_XmlData;
        }
    }
}
