/*
 * Fetches the access rights from the server and stores them locally. OnDataLoaded first notifies
 * the photo size setting that new server data has arrived. It then marks the object from
 * GetZugangsrecht as filled from the web server, copies the received rights into it and saves it.
 * The step needs no access right check before it starts and uses network property Always.
 */
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.DownloadTask;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace WebServerBase.Datenaktualisierung
{
    public class CDatenaktualisierung_Zugangsrecht
        : CDatenaktualisierung<CDownloadTaskWebServer_Zugangsrecht>
    {
        public CDatenaktualisierung_Zugangsrecht(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
        }

        public override string GetBezeichnung()
        {
            return "Zugangsrechte";
        }

        /// <summary>
        /// Overriding this changes which object receives and saves the rights from the server.
        /// </summary>
        protected virtual CZugangsrechtCommonBase GetZugangsrecht()
        {
            return CZugangsrecht.Current;
        }

        protected override CSuccessResult OnDataLoaded(
            CDownloadTaskWebServer_Zugangsrecht DownloadTask)
        {
            DownloadTask.m_XmlZugangsrecht.m_XmlZugangsrecht.m_ReduziereFotoGroesse.OnNeueDatenVomServer();
            var Zugangsrecht = GetZugangsrecht();
            Zugangsrecht.m_HabeDatenVonWebServer = true;
            Zugangsrecht.InitFrom(DownloadTask.m_XmlZugangsrecht.m_XmlZugangsrecht.m_Zugangsrecht);
            Zugangsrecht.SaveNow();
            return CSuccessResult.OK();
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }

        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }

        private class CLock_Datenaktualisierung_Zugangsrecht
        {
        }
    }
}
