/*
 * Requests the file list of the CDocumentTyp_MFO type with its own label and server command, and
 * takes access from the ZugangsInformation_Objekte main flag instead of the type's check.
 */
using PelbeRen.Dokument.Base;
using PlattformSpecific.Download;
using System;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_Dateiliste_MFO : CDatenaktualisierung_Dateiliste_Dokument
    {
        public CDatenaktualisierung_Dateiliste_MFO(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent, CDocumentTyp_MFO.This)
        {
        }

        public override string GetBezeichnung()
        {
            // String.Format with no arguments returns the text unchanged.
            return String.Format("Objektliste");
        }

        public override string GetCommand()
        {
            return "XamFileListMFO";
        }

        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Objekte.m_MainZugang;
        }
    }
}
