/*
 * Requests a file's content with a configurable command, sending the file name as "fname" and
 * letting the owning update add further post data. Unlike the other tasks, it never creates its
 * data object itself. m_Data must be assigned before LoadFromTempFileAsync is called, which
 * otherwise returns its internal error.
 */
using WebServerBase.WebServerDataXml;
using ObbeNex.Download;
using PlattformSpecific.Download;

namespace WebServerBase.DownloadTask
{
    public class CDownloadTaskWebServer_SendeDateiContent : CDownloadTaskWebServer_XmlDoc
    {
        protected string m_Command;
        public string m_FName;
        public CWebServerDataXml m_Data;
        Datenaktualisierung.CDatenaktualisierung_SendeEineDateiContent m_Datenaktualisierung;

        public CDownloadTaskWebServer_SendeDateiContent() : this("", "", null)
        {
        }

        public CDownloadTaskWebServer_SendeDateiContent(string _Command, string _FName, Datenaktualisierung.CDatenaktualisierung_SendeEineDateiContent _Datenaktualisierung)
        {
            m_Command = _Command;
            m_FName = _FName;
            m_Datenaktualisierung = _Datenaktualisierung;
        }

        protected override CWebServerDataXml GetData()
        {
            return this.m_Data;
        }

        protected override string GetCommand()
        {
            return m_Command;
        }

        /// <summary>
        /// Adds the base fields first, then "fname", then the owner's fields, and returns false at
        /// the first failing step. "fname" is added even when it is empty.
        /// </summary>
        protected override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref string Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
            {
                return false;
            }

            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("fname", m_FName);

            if ((m_Datenaktualisierung != null) && !m_Datenaktualisierung.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
            {
                return false;
            }
            return true;
        }
    }
}
