/*
 * Shows an update wizard page that refreshes one document file and then opens the local copy with
 * its document type, instead of closing normally. The constructor creates and registers the wizard
 * step before any close can happen, and CloseNow reads that step's state to pick the path.
 */
using ObbeNex.Pages;
using WebServerBase.Assistenten;

namespace PelbeRen.Dokument.Base
{
    class CAssistentMainPage_Aktualisierung_DownloadAndExecuteDokument : CAssistentMainPage_Aktualisierung
    {
        private string m_Filename;
        CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecuteDokument m_AssistentSchritt;
        CDocumentTyp m_DocumentTyp;

        public CAssistentMainPage_Aktualisierung_DownloadAndExecuteDokument(CDocumentTyp _DocumentTyp, string _Filename)
            : base(null, false, false)
        {
            m_AssistentSchritt = new CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecuteDokument(_DocumentTyp, _Filename, this);
            SetDatenaktualisierung(m_AssistentSchritt, false, false);
            m_DocumentTyp = _DocumentTyp;
            m_Filename = _Filename;
        }

        /// <summary>
        /// If the execute task succeeded, the file is opened first and only then is this page
        /// removed from the navigation stack; if not, the base class closes the wizard as usual.
        /// </summary>
        protected override async Task CloseNow()
        {
            if (m_AssistentSchritt.m_bCanCallExecute)
            {
                await CDokumentAnhangDateienverwaltung.ExecuteFile(this, m_DocumentTyp, m_AssistentSchritt.m_LokalFile);

                Navigation.RemovePage(this);

            }
            else
            {
                await base.CloseNow();
            }
        }

    }
}
