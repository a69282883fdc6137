/*
 * Brochure file-list step paired with the brochure content class. It uses the same network
 * property and the same access right, and it returns true from GetHttpEntityRecursive so the
 * listing is recursive.
 */
using PelbeRen.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Prospekte.Datenaktualisierung;

public class CDatenaktualisierung_Dateiliste_Prospekte(CAssistentSchritt_DatenaktualisierungBase _Parent)
	: CDatenaktualisierung_Dateiliste(_Parent)
{
	public override string GetBezeichnung()
	{
		return "Prospektdateiliste";
	}

	public override string GetCommand()
	{
		return "XamFileListProspekt";
	}

	protected override CDatenaktualisierungNetworkProperty GetNetwork()
	{
		return CDatenaktualisierungNetworkConfig.Current.m_Prospekte;
	}

	protected override bool HabeZugangsrecht()
	{
		return CZugangsrecht.Current.ZugangsInformation_ProspektBrowser.m_MainZugang;
	}

	protected override bool GetHttpEntityRecursive()
	{
		return true;
	}
}
