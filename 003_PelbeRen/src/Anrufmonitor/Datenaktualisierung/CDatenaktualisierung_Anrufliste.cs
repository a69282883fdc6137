/*
 * Runs the call-list refresh step. It checks call-monitor access and uses the office-call network
 * setting and data-state info. After the download, it merges kept and new calls into one saved
 * document.
 */
using PelbeRen.Anrufmonitor.DocView;
using PelbeRen.Anrufmonitor.DownloadTask;
using PelbeRen.Anrufmonitor.WebServerDataXml;
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Anrufmonitor.Datenaktualisierung
{
    public class CDatenaktualisierung_Anrufliste : CDatenaktualisierung_MFBase<CDownloadTaskWebServer_Anrufliste>
    {
        public CDatenaktualisierung_Anrufliste(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {
        }
        public override string GetBezeichnung()
        {
            return "Anrufliste";
        }

        /// <summary>
        /// Without new calls, it returns OK and leaves the stored file alone. Otherwise a fresh
        /// document gets the previously stored calls (none when no file existed), followed by the
        /// downloaded ones; it then rebuilds its data array and is saved.
        /// </summary>
        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_Anrufliste DownloadTask)
        {
            if (!DownloadTask.HasNewData())
            {
                return CSuccessResult.OK();
            }

            CAnruflisteDoc Doc = new CAnruflisteDoc();

            if (DownloadTask.m_OriginalDoc != null)
            {
                Doc.m_Anrufe.GetList().AddRange(DownloadTask.m_OriginalDoc.m_Anrufe.GetList());
            }
            Doc.m_Anrufe.GetList().AddRange(DownloadTask.m_XmlData.m_Anrufe.GetList());
            Doc.m_Anrufe.UpdateDataArray();
            var Task = Doc.OnSaveDocument();
            // Blocks until the save finishes, so the save result becomes the step's result; a
            // failed save is returned rather than OK.
            Task.Wait();
            return Task.Result;
        }

        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Anrufmonitor.m_MainZugang;

        }
        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_AnrufeBuero;
        }

        protected override bool CanStartTaskNow()
        {
            return base.CanStartTaskNow();
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropAnrufeBuero;
        }
    }
}
