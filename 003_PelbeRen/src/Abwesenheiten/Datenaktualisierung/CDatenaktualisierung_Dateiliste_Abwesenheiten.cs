/*
 * Describes the refresh step that fetches the list of absence files. It provides the label, the
 * server command, the shared absence network setting and the main absence access right required to
 * run it.
 */
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Abwesenheiten.Datenaktualisierung
{
	public class CDatenaktualisierung_Dateiliste_Abwesenheiten : CDatenaktualisierung_Dateiliste
	{
		public CDatenaktualisierung_Dateiliste_Abwesenheiten(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent)
		{
		}

		public override string GetBezeichnung()
		{
			return "Abwesenheiten";
		}

		public override string GetCommand()
		{
			// This command is distinct from the one used by the file-content step, which fetches
			// the individual month files.
			return "XamFileListAbwesenheiten";
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return CDatenaktualisierungNetworkConfig.Current.m_Abwesenheiten;
		}

		protected override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_MainZugang;
		}
	}

}
