/*
 * Shows an update wizard page that refreshes one document file and then hands the local copy to
 * the share routine of CSonstigeDateienverwaltung. It reuses the wizard step type of the execute
 * page. The document type goes to that step but is not stored here, because sharing needs only the
 * file.
 */
using ObbeNex.Pages;
using WebServerBase.Assistenten;

namespace PelbeRen.Dokument.Base
{
    class CAssistentMainPage_Aktualisierung_DownloadAndShareDokument : CAssistentMainPage_Aktualisierung
    {
        private string m_Filename;
        CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecuteDokument m_AssistentSchritt;

        public CAssistentMainPage_Aktualisierung_DownloadAndShareDokument(CDocumentTyp _DocumentTyp, string _Filename)
            : base(null, false, false)
        {
            m_AssistentSchritt = new CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecuteDokument(_DocumentTyp, _Filename, this);
            SetDatenaktualisierung(m_AssistentSchritt, false, false);
            m_Filename = _Filename;
        }

        protected override async Task CloseNow()
        {
            // This class mirrors the download-and-execute page, but offers the file through the
            // system share sheet.
            if (m_AssistentSchritt.m_bCanCallExecute)
            {
                await WebServerBase.Base.CSonstigeDateienverwaltung.ShareFile(this, m_AssistentSchritt.m_LokalFile);

                // Removal waits until ShareFile has finished, so the page stays visible while the
                // share sheet is open.
                Navigation.RemovePage(this);

            }
            else
            {
                await base.CloseNow();
            }
        }

    }
}
