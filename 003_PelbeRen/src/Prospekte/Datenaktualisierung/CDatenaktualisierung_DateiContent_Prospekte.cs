/*
 * Sets up the brochure download step on the direct-file content base. These overrides supply the
 * base with its command, subdirectory, PDF extension, shared brochure network setting and
 * data-state entry. Access depends on the main brochure browser right, the same right the brochure
 * file list checks.
 */
using PelbeRen.Base;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Prospekte.Datenaktualisierung;

public class CDatenaktualisierung_DateiContent_Prospekte
	: CDatenaktualisierung_DateiContent_DirektFile
{
	public CDatenaktualisierung_DateiContent_Prospekte(
		CAssistentSchritt_DatenaktualisierungBase _Parent,
		CDatenaktualisierung_Dateiliste _Dateiliste
	)
		: base(_Parent, _Dateiliste)
	{
		// Switches on both base flags for deleting downloaded files and directories that are no
		// longer present on the server.
		m_bDeleteDownloadedFilesNotExistentOnServerAnyMore = true;
		m_bDeleteDownloadedDirectoriesNotExistentOnServerAnyMore = true;
	}

	public override string GetBezeichnung()
	{
		return "Prospekte";
	}

	public override string GetCommand()
	{
		return "XamFileProspekt";
	}

	protected override bool HabeZugangsrecht()
	{
		return CZugangsrecht.Current.ZugangsInformation_ProspektBrowser.m_MainZugang;
	}

	protected override string GetSubDirName()
	{
		return "Prospekte";
	}

	protected override string GetExtension()
	{
		return "PDF";
	}

	protected override CDatenaktualisierungNetworkProperty GetNetwork()
	{
		return CDatenaktualisierungNetworkConfig.Current.m_Prospekte;
	}

	protected override CDatenstandInfo GetDatenstandInfo()
	{
		return CInfoUeberDatenstand.Current.m_PropProspekte;
	}
}
