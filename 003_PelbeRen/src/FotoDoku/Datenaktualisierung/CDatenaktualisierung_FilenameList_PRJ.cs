/*
 * Concrete file name list update for project data. It wires the project command, document type,
 * data-state entry and network setting into the base class's download-and-save flow.
 */
using PelbeRen.Base;
using PelbeRen.FotoDoku.DocView;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.FotoDoku.Datenaktualisierung
{
    public class CDatenaktualisierung_FilenameList_PRJ : CDatenaktualisierung_FilenameListBase
    {
        public CDatenaktualisierung_FilenameList_PRJ(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {

        }

        public override CDocument_FilenameListBase CreateDocument()
        {
            return new CDocument_FilenameList_PRJ();
        }

        public override string GetBezeichnung()
        {
            return "Projekt-Namensliste";
        }

        public override string GetCommand()
        {
            return "XamFileNameListPRJ";
        }

        protected override bool HabeZugangsrecht_DirektZugang()
        {
            // True when the main project access is active; the base class then treats the access
            // right as missing and does not run this update.
            return (CZugangsrecht.Current.ZugangsInformation_Projekte.m_MainZugang);
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropFileNameListPRJ;
        }

        protected override CSuccessResult OnDataLoaded(FotoDoku.DownloadTask.CDownloadTaskWebServer_FilenameListBase DownloadTask)
        {
            // Adds no behaviour: an unmodified download is skipped and a modified one is saved
            // through the base implementation.
            return base.OnDataLoaded(DownloadTask);
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_Projektdateinamen;
        }
    }
}
