/*
 * Asks the web server for a document download link with the command "XamFileLink". It sends the
 * document name as "doc" and loads the answer into data created on first use.
 */
using WebServerBase.WebServerDataXml;
using ObbeNex.Download;
using PlattformSpecific.Download;

namespace WebServerBase.DownloadTask
{
    public class CDownloadTaskWebServer_GetDokumentDownloadLink : CDownloadTaskWebServer_XmlDoc
    {
        public CWebServerDataXml_GetDokumentDownloadLink m_Data;
        public string m_Dokument;

        protected override CWebServerDataXml GetData()
        {
            if (m_Data == null)
            {
                m_Data = new CWebServerDataXml_GetDokumentDownloadLink(this);
            }
            return m_Data;
        }

        protected override string GetCommand()
        {
            return "XamFileLink";
        }

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
            {
                return false;
            }

            // An empty or null name sends no "doc" field. The cast expects the platform-specific
            // array type and throws InvalidCastException for any other.
            if (!string.IsNullOrEmpty(m_Dokument))
            {
                ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("doc", m_Dokument);
            }

            return true;
        }
    }
}
