/*
 * Runs the document content download for the CDocumentTyp_MFW type with its own label, server
 * command and access rule, and reuses all batching and saving from the base step.
 */
using PelbeRen.Dokument.Base;
using System.IO.Compression;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_DateiContent_MFW : CDatenaktualisierung_DateiContent_Dokument
    {
        public CDatenaktualisierung_DateiContent_MFW(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent, _Dateiliste, CDocumentTyp_MFW.This)
        {
        }

        public override string GetBezeichnung()
        {
            // Batches of this step are labelled with this text, e.g. "Wartungsdatei Teil 2".
            return "Wartungsdatei";
        }

        public override string GetCommand()
        {
            return "XamFileMFW";
        }

        protected override bool HabeZugangsrecht()
        {
            // Replaces the type's own check with the ZugangsInformation_Wartungen main flag.
            return CZugangsrecht.Current.ZugangsInformation_Wartungen.m_MainZugang;
        }
    }
}
