/*
 * Requests the file list of the CDocumentTyp_MFW type with its own label and server command, and
 * takes access from the ZugangsInformation_Wartungen main flag instead of the type's check.
 */
using PelbeRen.Dokument.Base;
using PlattformSpecific.Download;
using System;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.Datenaktualisierung
{
    class CDatenaktualisierung_Dateiliste_MFW : CDatenaktualisierung_Dateiliste_Dokument
    {
        public CDatenaktualisierung_Dateiliste_MFW(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent, CDocumentTyp_MFW.This)
        {
        }

        public override string GetBezeichnung()
        {
            return String.Format("Wartungsliste");
        }

        public override string GetCommand()
        {
            // Network, post data and attachment handling are inherited unchanged, so "ext" still
            // carries the key of CDocumentTyp_MFW.This.
            return "XamFileListMFW";
        }

        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_Wartungen.m_MainZugang;
        }
    }
}
