/*
 * Fetches the file list of one server directory and, on success, opens the download page filled
 * with it. The constructor stores the parent page, the download page and a copy of the directory
 * path. AddAktualisierungen creates the list step through the download page. OnCompleted hands the
 * sorted file names over and navigates, or shows a toast on failure.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Pages;
using PlattformSpecific.NotificationImpl;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.XMLElement;
using System.Collections.Generic;
using ObbeNex.Base;

namespace PelbeRen.Datenaktualisierung
{
    public class CAktualisierungDirect_Download_Dateiliste : CAktualisierungDirect
    {
        private PelbeRen.Pages.PageStammdatenDateiDownload m_PageDateiDownload;
        private PageBaseWithProgress m_MainParent;
        private CAssistentSchritt_Datenaktualisierung m_AssistentSchrittDatenaktualisierung;
        private CDatenaktualisierung_Dateiliste m_Dateiliste;
        private List<string> m_CurSubDir = new List<string>();

        internal CAktualisierungDirect_Download_Dateiliste(PageBaseWithProgress _Parent
            , PelbeRen.Pages.PageStammdatenDateiDownload _PageDateiDownload
            , List<string> _CurSubDir
            )
        {
            m_MainParent = _Parent;
            m_PageDateiDownload = _PageDateiDownload;
            // Copies the entries, so the caller may change its own list afterwards without
            // affecting this update.
            m_CurSubDir.AddRange(_CurSubDir);
        }

        /// <summary>
        /// Stores the step for CanHideNowDirect, so this must run first.
        /// </summary>
        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            m_AssistentSchrittDatenaktualisierung = AssistentSchritt as CAssistentSchritt_Datenaktualisierung;
            m_Dateiliste = m_PageDateiDownload.CreateDatenaktualisierung_Dateiliste(AssistentSchritt);
            // The list is fetched even on metered or switched-off connections. The hint that
            // limits it to files younger than some number of days is ignored.
            m_Dateiliste.m_bIgnoreMeteredOderAusgeschaltet = true;
            m_Dateiliste.m_bIgnoreHintNurDateienJuengerInTagen = true;
            m_Dateiliste.m_CurSubDir.AddRange(m_CurSubDir);
            Liste.Add(m_Dateiliste);
        }

        public override bool CanHideNowDirect(CDatenaktualisierungBase Aktualisierung)
        {
            // Same rule as the file-content download: hide when no connection test is running or
            // has succeeded and nothing is running or waiting, otherwise only once aborted.
            if (!m_AssistentSchrittDatenaktualisierung.HabeLaufendenVerbindungstest()
                && !m_AssistentSchrittDatenaktualisierung.HabeErfolgreichenVerbindungstest()
                && !Aktualisierung.IstRunningOderWartestellung())
            {
                return true;
            }

            return Aktualisierung.IstAbgebrochen();
        }

        protected override void OnCompleted()
        {
            if (m_Dateiliste.IstErfolgreich())
            {
                // The names are appended to whatever the page list already holds before the page
                // is opened.
                m_PageDateiDownload.m_Dateiliste.AddRange(m_Dateiliste.m_Dateiliste.m_DateienSortiertNachDateiname);
                m_MainParent.StartNewPage(m_PageDateiDownload);
            }
            else
            {
                CNotificator.DoShowToast("Dateiliste konnte nicht heruntergeladen werden.", PlattformSpecific.NotificationImpl.ToastNotificatorDuration.LENGTH_SHORT);
            }
        }

        protected override string GetTitle()
        {
            return "Download Dateiliste";
        }
    }
}
