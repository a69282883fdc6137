/*
 * Defines a wizard update step that asks a document type for its usual refresh tasks, narrows them
 * to one attached file and appends a final task that checks the local copy. AppendAktualisierungen
 * builds the task list: the document type fills it, the file-list and file-content tasks are found
 * by type and adjusted, and the execute task is added last and kept in ExecuteDokument.
 * m_bCanCallExecute and m_LokalFile only forward that task's state, so they depend on
 * AppendAktualisierungen having run; ExecuteDokument is null until then.
 */
using PelbeRen.Dokument.Datenaktualisierung;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.AcrIOReplacement;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Base
{
    class CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecuteDokument : CAssistentSchritt_Datenaktualisierung
    {
        public CAssistentSchritt_Datenaktualisierung_UpdateCachedFileAndExecuteDokument(CDocumentTyp _DocumentTyp, string _Dokument, CAssistentMainPage _Parent)
            : base(_Parent, "Aktualisiere Dokument")
        {
            m_DocumentTyp = _DocumentTyp;
            m_Dokument = _Dokument;
        }

        CDocumentTyp m_DocumentTyp;
        CDatenaktualisierung_Dateiliste_Dokument Dateiliste_Dok;
        CDatenaktualisierung_DateiContent_Dokument DateiContent_Dok;
        CDatenaktualisierungBase_ExecuteDokument ExecuteDokument;

        protected string m_Dokument;

        public bool m_bCanCallExecute
        {
            get
            {
                return ExecuteDokument.m_bCanCallExecute;
            }
        }

        public MFFSFile m_LokalFile
        {
            get
            {
                return ExecuteDokument.m_LokalFile;
            }
        }

        /// <summary>
        /// The base check still runs first. Its result only counts when the execute task has not
        /// succeeded; after success, closing is always allowed.
        /// </summary>
        protected override bool CanCloseDatenaktualisierung()
        {

            var bRet = base.CanCloseDatenaktualisierung();
            if (m_bCanCallExecute)
            {
                return true;
            }
            return bRet;
        }

        /// <summary>
        /// After a successful execute task, leaving backwards returns OK at once and skips the base
        /// handling.
        /// </summary>
        public override Task<CSuccessResult> OnLeaveBackward()
        {
            if (m_bCanCallExecute)
            {
                return Task.FromResult(CSuccessResult.OK(null));
            }
            return base.OnLeaveBackward();
        }

        public override bool MitZugangsrecht()
        {
            return false;
        }

        protected override void AppendAktualisierungen(List<CDatenaktualisierungBase> Array)
        {
            m_DocumentTyp.AddDatenaktualisierung(this, Array, T_AktualisiereIndexDB.Nein);

            // If the list holds several tasks of one type, the last one found is kept; if it holds
            // none, the field stays null and the matching adjustment below is skipped.
            foreach (var Aktualisierung in Array)
            {
                if (Aktualisierung is CDatenaktualisierung_Dateiliste_Dokument)
                {
                    Dateiliste_Dok = Aktualisierung as CDatenaktualisierung_Dateiliste_Dokument;
                }
                if (Aktualisierung is CDatenaktualisierung_DateiContent_Dokument)
                {
                    DateiContent_Dok = Aktualisierung as CDatenaktualisierung_DateiContent_Dokument;
                }
            }
            if (Dateiliste_Dok != null)
            {
                // The file list gets only the bare file name of m_Dokument as its hint, not the
                // full string passed to the constructor.
                Dateiliste_Dok.m_UpdateHintOnlyThisFileVonDokumentenAnhang = CFileHelper.GetFilename(m_Dokument);
            }
            if (DateiContent_Dok != null)
            {
                DateiContent_Dok.m_bFromDokumentenAnhang = true;
            }

            // The execute task is added after all tasks of the document type and receives the
            // file-content task, so its CanStartTaskNow can wait for that download.
            ExecuteDokument = new CDatenaktualisierungBase_ExecuteDokument(m_Dokument, DateiContent_Dok, this);
            Array.Add(ExecuteDokument);
        }

    }

}
