/*
 * Runs the document content download for the CDocumentTyp_MFO type with its own label, server
 * command and access rule, and reuses all batching and saving from the base step.
 */
using PelbeRen.Dokument.Base;
using System.IO.Compression;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_DateiContent_MFO : CDatenaktualisierung_DateiContent_Dokument
    {
        public CDatenaktualisierung_DateiContent_MFO(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent, _Dateiliste, CDocumentTyp_MFO.This)
        {
        }

        public override string GetBezeichnung()
        {
            return "Objektdatei";
        }

        public override string GetCommand()
        {
            return "XamFileMFO";
        }

        /// <summary>
        /// Access comes from the ZugangsInformation_Objekte main flag instead of the type's own
        /// check, and batch steps reach this override through HabeZugangsrecht_P.
        /// </summary>
        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Objekte.m_MainZugang;
        }
    }
}
