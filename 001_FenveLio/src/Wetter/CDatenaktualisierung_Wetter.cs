/*
 * Runs a weather data refresh through the base update pipeline. Every download task it creates
 * gets the shared m_PostDaten object, so the request parameters are set there before the refresh
 * starts. When data has loaded, the task's parsed XML is copied to m_XmlData for callers to read.
 * DownloadNow starts the refresh directly, and the wizard step class adds no updates of its own.
 */
using ObbeNex.Base;
using ObbeNex.Download;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace FenveLio.Wetter
{
    internal class Datenaktualisierung_Wetter : CDatenaktualisierung<DownloadTaskWebServer_Wetter>
    {
        internal WebServerDataXml_Wetter m_XmlData;
        /// <summary>
        /// Passed by reference to each task that CreateDownloadTask builds, so values set here
        /// before DownloadNow end up in the request.
        /// </summary>
        internal DownloadTaskWebServer_Wetter_PostDaten m_PostDaten = new DownloadTaskWebServer_Wetter_PostDaten();

        public Datenaktualisierung_Wetter(CAssistentSchritt_DatenaktualisierungWetter _Parent) : base(_Parent)
        {
        }

        public override string GetBezeichnung()
        {
            return "Wetter";
        }

        protected override DownloadTaskWebServer_Wetter CreateDownloadTask()
        {
            var Daten = base.CreateDownloadTask();
            Daten.m_PostDaten = m_PostDaten;
            return Daten;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }

        protected override CSuccessResult OnDataLoaded(DownloadTaskWebServer_Wetter DownloadTask)
        {
            // The task's parsed XML is kept here; until this method runs the field stays null.
            m_XmlData = DownloadTask.m_XmlData;
            return CSuccessResult.OK();
        }

        internal CSuccessResult DownloadNow()
        {
            return DoAktualisierung();
        }
    }

    internal class CAssistentSchritt_DatenaktualisierungWetter : CAssistentSchritt_DatenaktualisierungBase
    {
        public CAssistentSchritt_DatenaktualisierungWetter(ObbeNex.AssistentBase.CAssistentMainPage _Parent
        ) : base(_Parent, "Wetter")
        {

        }

        /// <summary>
        /// The body is empty, so this step adds nothing to the list.
        /// </summary>
        protected override void BuildAktualisierungen(System.Collections.Generic.List<WebServerBase.Datenaktualisierung.CDatenaktualisierungBase> Array)
        {
        }
    }
}
