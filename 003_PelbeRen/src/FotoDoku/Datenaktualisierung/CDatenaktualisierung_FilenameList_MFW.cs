/*
 * Concrete file name list update for maintenance data. It plugs the maintenance command, the
 * maintenance document type, its data-state entry and its network setting into the base class's
 * download-and-save flow.
 */
using PelbeRen.Base;
using PelbeRen.FotoDoku.DocView;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.FotoDoku.Datenaktualisierung
{
    public class CDatenaktualisierung_FilenameList_MFW : CDatenaktualisierung_FilenameListBase
    {
        public CDatenaktualisierung_FilenameList_MFW(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {

        }

        public override CDocument_FilenameListBase CreateDocument()
        {
            return new CDocument_FilenameList_MFW();
        }

        public override string GetBezeichnung()
        {
            return "Wartungs-Namensliste";
        }

        public override string GetCommand()
        {
            return "XamFileNameListMFW";
        }

        protected override bool HabeZugangsrecht_DirektZugang()
        {
            // With main maintenance access this returns true, which the base class inverts, so the
            // list update is skipped and its status reports the missing access right.
            return (CZugangsrecht.Current.ZugangsInformation_Wartungen.m_MainZugang);
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropFileNameListMFW;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_Wartungsdateinamen;
        }
    }
}
