/*
 * Downloads the list of customer files with the command "XamFileListKnd". It is checked with the
 * same access right and uses the same network setting as the customer content step that reads its
 * list.
 */
using PelbeRen.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Kunden.Datenaktualisierung
{
	class CDatenaktualisierung_Dateiliste_Kunden : CDatenaktualisierung_Dateiliste
	{
		public CDatenaktualisierung_Dateiliste_Kunden(CAssistentSchritt_DatenaktualisierungBase _Parent)
			: base(_Parent)
		{
		}

		public override string GetBezeichnung()
		{
			return "Kundendateiliste";
		}

		public override string GetCommand()
		{
			return "XamFileListKnd";
		}

		protected override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang;
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return CDatenaktualisierungNetworkConfig.Current.m_Kunden;
		}
	}
}
