/*
 * Download task for a file list. It sends its configured command, adds extra post data through the
 * owning Dateiliste update, and loads the response into a CWebServerDataXml_Dateiliste created on
 * first use.
 */
using WebServerBase.WebServerDataXml;
using ObbeNex.Download;
using ObbeNex.Base;

namespace WebServerBase.DownloadTask
{
    public class CDownloadTaskWebServer_Dateiliste : CDownloadTaskWebServer_XmlDoc
    {
        public CWebServerDataXml_Dateiliste m_XmlDateiliste;

        private Datenaktualisierung.CDatenaktualisierung_Dateiliste m_Datenaktualisierung;
        private string m_Command;

        /// <summary>
        /// Uses an empty command and no owner, so this form, usable under a new() constraint such
        /// as in CDatenaktualisierung, adds only the base post data.
        /// </summary>
        public CDownloadTaskWebServer_Dateiliste() : this("", null)
        {
        }
        public CDownloadTaskWebServer_Dateiliste(string _Command, Datenaktualisierung.CDatenaktualisierung_Dateiliste _Datenaktualisierung)
        {
            m_Command = _Command;
            m_Datenaktualisierung = _Datenaktualisierung;
        }

        protected override CWebServerDataXml GetData()
        {
            if (m_XmlDateiliste == null)
            {
                m_XmlDateiliste = new CWebServerDataXml_Dateiliste(this);
            }
            return m_XmlDateiliste;
        }

        protected override string GetCommand()
        {
            return this.m_Command;
        }

        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
            {
                return false;
            }

            // Base post data is added first. A missing owner is skipped, while a failing owner
            // aborts the request setup with false.
            if ((m_Datenaktualisierung != null) && !m_Datenaktualisierung.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
            {
                return false;
            }
            return true;
        }
    }
}
