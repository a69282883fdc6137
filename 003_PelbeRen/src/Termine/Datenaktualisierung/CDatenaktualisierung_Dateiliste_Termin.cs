/*
 * Fetches the list of appointment files from the server and holds a reference to the
 * pending-upload step. Because of that reference, it will not start while local changes are still
 * being sent.
 */
using PelbeRen.Base;
using PelbeRen.Termine.DocView;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.Datenaktualisierung;

class CDatenaktualisierung_Dateiliste_Termin : CDatenaktualisierung_Dateiliste
{
	CDatenaktualisierung_TerminUpdateAtServer m_DatenaktualisierungUpdate;

	public CDatenaktualisierung_Dateiliste_Termin(CAssistentSchritt_DatenaktualisierungBase? _Parent, CDatenaktualisierung_TerminUpdateAtServer _DatenaktualisierungUpdate)
		: base(_Parent)
	{
		m_DatenaktualisierungUpdate = _DatenaktualisierungUpdate;
	}

	public override string GetBezeichnung()
	{
		return "Termindateiliste";
	}

	public override string GetCommand()
	{
		return "XamFileListTermin";
	}

	protected override CDatenaktualisierungNetworkProperty GetNetwork()
	{
		return CDatenaktualisierungNetworkConfig.Current.m_Termin;
	}

	protected override bool HabeZugangsrecht()
	{
		return CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang;
	}

	/// <summary>
	/// Blocks the start while the upload step is running or queued. This way the file list is only
	/// requested after pending local appointment changes have been pushed to the server.
	/// </summary>
	protected override bool CanStartTaskNow()
	{
		if (!base.CanStartTaskNow())
		{
			return false;
		}

		if (m_DatenaktualisierungUpdate.IstRunningOderWartestellung())
		{
			return false;
		}

		return true;
	}
}
