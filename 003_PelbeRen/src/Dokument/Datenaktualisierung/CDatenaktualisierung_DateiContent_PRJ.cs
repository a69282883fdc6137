/*
 * Runs the document content download for the CDocumentTyp_PRJ type with its own label, server
 * command and access rule, and reuses all batching and saving from the base step.
 */
using PelbeRen.Dokument.Base;
using System.IO.Compression;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_DateiContent_PRJ : CDatenaktualisierung_DateiContent_Dokument
    {
        public CDatenaktualisierung_DateiContent_PRJ(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
            : base(_Parent, _Dateiliste, CDocumentTyp_PRJ.This)
        {
        }

        public override string GetBezeichnung()
        {
            return "Projektdatei";
        }

        public override string GetCommand()
        {
            // Batch steps send this command as well, because they call GetCommand on this owner.
            return "XamFilePRJ";
        }

        protected override bool HabeZugangsrecht()
        {
            // Replaces the type's own check with the ZugangsInformation_Projekte main flag.
            return CZugangsrecht.Current.ZugangsInformation_Projekte.m_MainZugang;
        }
    }
}
