/*
 * Requests the file list of the CDocumentTyp_PRJ type with its own label and server command, and
 * takes access from the ZugangsInformation_Projekte main flag instead of the type's check.
 */
using PelbeRen.Dokument.Base;
using PlattformSpecific.Download;
using System;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_Dateiliste_PRJ : CDatenaktualisierung_Dateiliste_Dokument
    {
        public CDatenaktualisierung_Dateiliste_PRJ(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent, CDocumentTyp_PRJ.This)
        {
        }

        public override string GetBezeichnung()
        {
            return String.Format("Projektliste");
        }

        public override string GetCommand()
        {
            return "XamFileListPRJ";
        }

        protected override bool HabeZugangsrecht()
        {
            // Used for the access check at start unless an attachment hint is set, in which case
            // the base step skips that check.
            return CZugangsrecht.Current.ZugangsInformation_Projekte.m_MainZugang;
        }
    }
}
