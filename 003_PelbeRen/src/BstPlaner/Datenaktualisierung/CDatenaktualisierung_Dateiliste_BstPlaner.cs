/*
 * Download step that fetches the list of planner files, labelled "Baustellenplaner". It uses the
 * same network settings and main access right as the content step that is constructed with it.
 */
using PelbeRen.Base;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.BstPlaner.Datenaktualisierung
{
    public class CDatenaktualisierung_Dateiliste_BstPlaner : CDatenaktualisierung_Dateiliste
    {
        public CDatenaktualisierung_Dateiliste_BstPlaner(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
        {
        }
        override public string GetBezeichnung()
        {
            return "Baustellenplaner";
        }

        /// <summary>
        /// Server command for the file list; the content step uses XamFileBstPlaner.
        /// </summary>
        public override string GetCommand()
        {
            return "XamFileListBstPlaner";
        }
        override protected CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_BstPlaner;
        }

        protected override bool HabeZugangsrecht()
        {
            return CZugangsrecht.Current.ZugangsInformation_BstPlaner.m_MainZugang;
        }

    }
}
