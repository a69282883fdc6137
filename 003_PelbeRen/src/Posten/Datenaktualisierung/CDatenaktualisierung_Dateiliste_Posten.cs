/*
 * Download step for the list of Posten files. It supplies its display name and server command, and
 * it uses the same Posten access right and network setting as the Posten content step, so both
 * steps agree on whether they may run and which connection they use.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Posten.Datenaktualisierung
{
    class CDatenaktualisierung_Dateiliste_Posten : CDatenaktualisierung_Dateiliste
    {
        public CDatenaktualisierung_Dateiliste_Posten(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {
        }

        #region Overrides

        public override string GetBezeichnung()
        {
            return "Postendateiliste";
        }

        public override string GetCommand()
        {
            return "XamFileListPos";
        }

        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_StammdatenPosten.m_MainZugang;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_Posten;
        }

        #endregion
    }
}
