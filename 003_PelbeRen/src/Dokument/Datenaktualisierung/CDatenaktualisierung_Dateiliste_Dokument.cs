/*
 * Fetches the file list of one document type from the web server and sends the type key as "ext".
 * Setting m_UpdateHintOnlyThisFileVonDokumentenAnhang narrows the request to that one file through
 * an "only" entry, forces the network to Always and drops the access precondition at start.
 */
using PelbeRen.Base;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.DocView;
using ObbeNex.Download;
using PlattformSpecific.Download;
using System;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_Dateiliste_Dokument : CDatenaktualisierung_Dateiliste
    {
        private CDocumentTyp m_DocumentTyp;

        /// <summary>
        /// Null or empty means a normal list request for the whole type.
        /// </summary>
        public String m_UpdateHintOnlyThisFileVonDokumentenAnhang = null;

        public CDatenaktualisierung_Dateiliste_Dokument(CAssistentSchritt_DatenaktualisierungBase _Parent, CDocumentTyp _DocumentTyp)
            : base(_Parent)
        {
            m_DocumentTyp = _DocumentTyp;
            // Sets the inherited m_DownloadBegrenzungAnzahlDateien to 50 for every document list.
            m_DownloadBegrenzungAnzahlDateien = 50;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            if (String.IsNullOrEmpty(m_UpdateHintOnlyThisFileVonDokumentenAnhang))
                return CDatenaktualisierungNetworkConfig.GetDatenaktualisierungNetworkPropertyFromDocTyp(m_DocumentTyp);
            return CDatenaktualisierungNetworkProperty.Always;
        }

        public override string GetBezeichnung()
        {
            return String.Format("Dokumentenliste ({0})", m_DocumentTyp.Type);
        }

        public override string GetCommand()
        {
            return "XamFileListDok";
        }

        protected override bool HabeZugangsrecht()
        {
            return m_DocumentTyp.HabeZugangsrecht();
        }

        /// <summary>
        /// Returns false without adding entries when the base setup fails.
        /// </summary>
        public override bool InitHttpPostData(CHttpPostDataEntityArray HttpPostDataEntityArray, ref String Fehlermeldung)
        {
            if (!base.InitHttpPostData(HttpPostDataEntityArray, ref Fehlermeldung))
                return false;

            ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("ext", m_DocumentTyp.Type);
            // The "only" entry is sent only for a non-empty value, which matches the checks in
            // GetNetwork and NeedForStart_Zugangsrecht.
            if (!String.IsNullOrEmpty(m_UpdateHintOnlyThisFileVonDokumentenAnhang))
                ((CHttpPostDataEntityArray_PlattformSpecific)HttpPostDataEntityArray).AddPostData("only", m_UpdateHintOnlyThisFileVonDokumentenAnhang);
            return true;
        }

        protected override int GetHttpEntityHintNurDateienJuengerAlsTage()
        {
            // Gives the base class 90 as the value of its days hint for the request.
            return 90;
        }


        protected override bool NeedForStart_Zugangsrecht()
        {
            if (!String.IsNullOrEmpty(m_UpdateHintOnlyThisFileVonDokumentenAnhang))
                return false;

            return base.NeedForStart_Zugangsrecht();
        }
    }
}
