/*
 * Implements the last wizard task for a downloaded attachment. It waits until the paired
 * file-content task is neither running nor queued, then looks up the local file object and checks
 * that the file exists. On success it sets m_bCanCallExecute and keeps m_LokalFile, which the
 * wizard step forwards to the pages that open or share the file.
 */
using PelbeRen.Dokument.Datenaktualisierung;
using ObbeNex;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Base
{
    class CDatenaktualisierungBase_ExecuteDokument : CDatenaktualisierungBase
    {
        string m_Dokument;
        internal CDatenaktualisierung_DateiContent_Dokument m_Update;

        public CDatenaktualisierungBase_ExecuteDokument(string _Dokument, CDatenaktualisierung_DateiContent_Dokument _Update, CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
            m_Dokument = _Dokument;
            m_Update = _Update;
        }

        public override string GetBezeichnung()
        {
            return "lokale Datei starten";
        }

        public override string GetStatus()
        {
            // While the task is Ready the text reads "warte auf Server-Check", otherwise the base
            // status; the file name is always added on a second line.
            return (m_Status == T_DatenaktualisierungStatus.Ready ? "warte auf Server-Check" : base.GetStatus()) + "\n"
                + CFileHelper.GetFilename(m_Dokument);
        }

        /// <summary>
        /// The task starts only from Ready or Error, so a failed check can run again, and only once
        /// the content task has left its running or waiting state.
        /// </summary>
        protected override bool CanStartTaskNow()
        {
            if (m_Status != T_DatenaktualisierungStatus.Ready && m_Status != T_DatenaktualisierungStatus.Error)
            {
                return false;
            }
            if (m_Update.IstRunningOderWartestellung())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This and the two following overrides demand no access right and no connection test
        /// before the task starts.
        /// </summary>
        protected override bool HabeZugangsrecht()
        {
            return true;
        }

        protected override bool NeedForStart_Verbindungstest()
        {
            return false;
        }

        protected override bool NeedForStart_Zugangsrecht()
        {
            return false;
        }

        internal bool m_bCanCallExecute = false;
        internal MFFSFile m_LokalFile;

        protected override CSuccessResult DoAktualisierung()
        {
            // m_LokalFile is assigned before the check, so after a failure it can hold a missing
            // file or null while m_bCanCallExecute stays false.
            m_LokalFile = CDokumentAnhangDateienverwaltung.GetFileObject(m_Dokument);

            if ((m_LokalFile == null) || !m_LokalFile.Exists)
            {
                return CSuccessResult.Fehler("Datei wurde nicht heruntergeladen und kann nicht gestartet werden.");
            }

            // This is the only place in the class that changes the flag, and it only ever sets it
            // to true.
            m_bCanCallExecute = true;

            return CSuccessResult.OK(null);
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }
    }

}
