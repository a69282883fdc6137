/*
 * Concrete file name list update for repair data. It feeds the repair command, document type,
 * data-state entry and network setting into the shared download-and-save flow.
 */
using PelbeRen.Base;
using PelbeRen.FotoDoku.DocView;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.FotoDoku.Datenaktualisierung
{
    public class CDatenaktualisierung_FilenameList_REP : CDatenaktualisierung_FilenameListBase
    {
        public CDatenaktualisierung_FilenameList_REP(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {

        }

        public override CDocument_FilenameListBase CreateDocument()
        {
            return new CDocument_FilenameList_REP();
        }

        public override string GetBezeichnung()
        {
            return "Reparatur-Namensliste";
        }

        public override string GetCommand()
        {
            return "XamFileNameListREP";
        }

        protected override bool HabeZugangsrecht_DirektZugang()
        {
            // Unlike the maintenance and project variants, this reads the repair flag of the
            // document access info rather than a main-access flag; true here means the base class
            // skips the update.
            return (CZugangsrecht.Current.ZugangsInformation_Dokument.m_HabeZugangReparatur);
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropFileNameListREP;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_Reparaturendateinamen;
        }
    }
}
