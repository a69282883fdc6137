/*
 * Fetches access rights with the command "XamPermission". The data object comes from
 * CreateData_Zugangsrecht, a hook that subclasses can override, and is created once and then
 * cached.
 */
using WebServerBase.WebServerDataXml;

namespace WebServerBase.DownloadTask
{
    public class CDownloadTaskWebServer_Zugangsrecht : CDownloadTaskWebServer_XmlDoc
    {
        public CWebServerDataXml_Zugangsrecht m_XmlZugangsrecht;

        public CDownloadTaskWebServer_Zugangsrecht()
        {
        }

        protected override string GetCommand()
        {
            return "XamPermission";
        }

        /// <summary>
        /// Called only while m_XmlZugangsrecht is null, so an override runs at most once per task
        /// unless that field is reset.
        /// </summary>
        protected virtual CWebServerDataXml_Zugangsrecht CreateData_Zugangsrecht()
        {
            return new CWebServerDataXml_Zugangsrecht(this);
        }

        protected override CWebServerDataXml GetData()
        {
            if (m_XmlZugangsrecht == null)
            {
                m_XmlZugangsrecht = CreateData_Zugangsrecht();
            }
            return m_XmlZugangsrecht;
        }
    }
}
