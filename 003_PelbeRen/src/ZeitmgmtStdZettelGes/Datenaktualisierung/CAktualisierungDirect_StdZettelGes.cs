/*
 * Wires the "Stundenzettel Gesamt" data refresh into the generic update assistant. The direct
 * updater adds one refresh entry to the list the assistant step supplies, and that entry supplies
 * the label, data status record, network settings and access right that the shared time management
 * base class needs to run the download task.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.Datenaktualisierung;
using PelbeRen.ZeitmgmtStdZettelGes.DownloadTask;
using PelbeRen.ZeitmgmtStdZettelGes.XMLElement;
using ObbeNex.Base;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.ZeitmgmtStdZettelGes.Datenaktualisierung
{
    public class CAktualisierungDirect_StdZettelGes : CAktualisierungDirect
    {
        public CAktualisierungDirect_StdZettelGes()
        {
        }

        /// <summary>
        /// Declared new so it hides the base class's static AddTo; callers get only this module's
        /// entry.
        /// </summary>
        static new public void AddTo(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            // Stundenzettel Gesamt
            CDatenaktualisierung_StdZettelGes StdZettelGes = new CDatenaktualisierung_StdZettelGes(AssistentSchritt);
            Liste.Add(StdZettelGes);
        }

        protected override void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste)
        {
            // Resolves to this class's AddTo, adding exactly one entry per call.
            AddTo(AssistentSchritt, Liste);
        }
    }

    // ************************************************************************
    // ************************************************************************
    // ************************************************************************

    public class CDatenaktualisierung_StdZettelGes : CDatenaktualisierung_ZeitmgmtBase<XmlElementStdZettelGesItem, CDownloadTaskWebServer_StdZettelGes>
    {
        /// <summary>
        /// The base class is typed with the item and download task types, so it knows which XML
        /// items to expect and which task to run.
        /// </summary>
        public CDatenaktualisierung_StdZettelGes(CAssistentSchritt_DatenaktualisierungBase _Parent)
            : base(_Parent)
        {
        }

        public override string GetBezeichnung()
        {
            return "Stundenzettel Gesamt";
        }

        override protected CDatenstandInfo GetDatenstandInfo()
        {
            // Same status record as in CStdZettelGesView; both must point at the same property.
            return CInfoUeberDatenstand.Current.m_PropStundenzettelGesamt;
        }

        override protected CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_StdZettelGes;
        }

        /// <summary>
        /// Same access check as CStdZettelGesDoc.HabeZugangsrecht.
        /// </summary>
        override protected bool HabeZugangsrecht()
        {
            return WebServerBase.Zugriffsrechte.CZugangsrecht.Current.ZugangsInformation_StdZettelGesamtanzeige.m_MainZugang;
        }


    }
}
