/*
 * Rebuilds the index database of one document type after its content step and is always allowed to
 * use the network. It passes itself to InitDatenbankNow as the progress sink and reports progress
 * as percentages.
 */
using ObbeNex.Base;
using PelbeRen.Dokument.Base;
using System;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    public class CDatenaktualisierung_IndexDB : CDatenaktualisierungBase, ISetProgressInterface
    {
        private CDocumentTyp m_DocumentTyp;
        /// <summary>
        /// The content step that this step must wait for.
        /// </summary>
        CDatenaktualisierung_DateiContent m_DateiContent;

        public CDatenaktualisierung_IndexDB(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_DateiContent _DateiContent, CDocumentTyp _Typ)
            : base(_Parent)
        {
            m_DocumentTyp = _Typ;
            m_DateiContent = _DateiContent;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkProperty.Always;
        }

        protected override CSuccessResult DoAktualisierung()
        {
            // Always returns OK; an exception thrown during the build leaves this method instead.
            m_DocumentTyp.CreateIndexDatenbank().InitDatenbankNow(this, this.cancelTokenSource);
            return CSuccessResult.OK(null);
        }

        public override string GetBezeichnung()
        {
            return String.Format("IndexDB ({0})", m_DocumentTyp.Type);
        }

        public void SetProgressIndeterminate(String MsgText)
        {
            // Empty text is ignored; otherwise the progress is set to 0 with the text.
            if (!String.IsNullOrEmpty(MsgText))
                SetProgress(0, MsgText);
        }

        public void SetProgress(Double Current, Double Count, String strProgressText)
        {
            int _iProzent = 0;
            // E.g. 30 of 120 gives 25; a Count of 0 or less keeps the value at 0 and avoids
            // dividing by zero.
            if (Count > 0) _iProzent = (int)((100 * Current / Count));
            SetProgress(_iProzent, strProgressText);
        }

        protected override bool CanStartTaskNow()
        {
            if (!base.CanStartTaskNow())
                return false;

            // Waits while the content step is running or waiting, so the index is built from
            // finished content.
            if (m_DateiContent.IstRunningOderWartestellung())
                return false;

            return true;
        }

        protected override bool HabeZugangsrecht()
        {
            return m_DocumentTyp.HabeZugangsrecht();
        }
    }
}
