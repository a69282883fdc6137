/*
 * Downloads the monthly appointment files and saves each one locally as a CTerminDoc.
 * AnpassenDownloadDateiliste adds any missing month files for a three-year window. When the server
 * supports it, a bulk helper replaces single-file handling. After the base update finishes,
 * reminders are refreshed before the result is returned.
 */
using PelbeRen.Base;
using PelbeRen.SpecialFeatures;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.WebServerDataXml;
using FenveLio.Datenaktualisierung;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.Datenaktualisierung;

public class CDatenaktualisierung_DateiContent_Termin : CDatenaktualisierung_StammdatenDateiContent_MFBase
{
	public CDatenaktualisierung_DateiContent_Termin(CAssistentSchritt_DatenaktualisierungBase? _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
		: base(_Parent, _Dateiliste)
	{
	}

	public override string GetBezeichnung()
	{
		return "Termindatei";
	}

	public override string GetCommand()
	{
		return "XamFileTermin";
	}

	protected override CDatenaktualisierungNetworkProperty GetNetwork()
	{
		return CDatenaktualisierungNetworkConfig.Current.m_Termin;
	}

	protected override bool HabeZugangsrecht()
	{
		return CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang;
	}

	protected override string? GetDefaultDateiname()
	{
		return null;
	}

	protected override string GetSubDirName()
	{
		return CTerminMonatDoc.BasePath;
	}
	protected override string GetExtension() { return CTerminMonatDoc.Extension; }

	protected override CWebServerDataXml GetWebServerDataXml(CDownloadTask Task)
	{
		return new CWebServerDataXml_Termin(Task);
	}
	/// <summary>
	/// The downloaded data must be the appointment XML type, otherwise an internal error is
	/// returned. The XML is put into a new CTerminDoc and saved under FName plus the project
	/// extension. The call blocks until the save finishes and passes the save result through.
	/// </summary>
	protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
	{
		CWebServerDataXml_Termin? CastedTask = DownloadTask.m_Data as CWebServerDataXml_Termin;
		if (CastedTask == null)
		{
			return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_Termin");
		}

		CTerminDoc DocTermin = new();
		DocTermin.m_XmlData = CastedTask.m_XmlTerminDoc;

		string SaveDocFName = FName + "." + DocTermin.GetProjektFilesExtension();

		var SaveTask = DocTermin.OnSaveDocument(SaveDocFName);
		SaveTask.Wait();
		return SaveTask.Result;
	}

	/// <summary>
	/// This is a linear, case-insensitive match of the name against every local file.
	/// </summary>
	private bool FilenameExists(IEnumerable<MFFSFile> LokalFiles, string Filename)
	{
		foreach (MFFSFile File in LokalFiles)
		{
			if (CCompare.CompareNoCase(File.Name, Filename) == 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks 36 candidate names: months 1 to 12 of the previous, current and next year, formatted
	/// like Termine_YYYY_MM. A name is only added when no local file with that name plus the
	/// project extension exists, so months already stored are not downloaded again. The list is
	/// appended to and never cleared here.
	/// </summary>
	protected override void AnpassenDownloadDateiliste(List<string> DownloadDateiliste, IEnumerable<MFFSFile> LokalFiles, bool bHasFiles)
	{
		CTerminDoc TerminDoc = new();

		DateTime Now = DateTime.Now;

		for (int Jahr = Now.Year - 1; Jahr <= Now.Year + 1; Jahr++)
		{
			for (int Monat = 1; Monat <= 12; Monat++)
			{
				string Filename = string.Format("Termine_{0:0000}_{1:00}", Jahr, Monat);
				if(!FilenameExists(LokalFiles, Filename + "." + TerminDoc.GetProjektFilesExtension()))
				{
					DownloadDateiliste.Add(Filename);
				}
			}
		}
	}

	protected override CDatenstandInfo? GetDatenstandInfo()
	{
		return CInfoUeberDatenstand.Current.m_PropTermin;
	}

	/// <summary>
	/// The reminders are updated after the base update, whatever its outcome. The returned value is
	/// always the base result, so the reminder update cannot turn a success into a failure.
	/// </summary>
	protected override CSuccessResult DoAktualisierung()
	{
		CSuccessResult DoAktualisierung = base.DoAktualisierung();
		CSpecialFeatures.UpdateErinnerungen().Wait();
		return DoAktualisierung;
	}

	protected override void DoAktualisierung(List<string> DownloadDateiliste, List<(string, CSuccessResult)> NichtSynchronisiert)
	{
		// The bulk helper is only assigned when the server flag is set. Otherwise
		// m_SupportBulkDownload is left unchanged.
		if (CServerSchnittstelleDaten.m_bSupportBulkTransferTermineBstPlanerAbwesenheiten)
		{
			m_SupportBulkDownload = new CSupportBulkDownload_Termin();
		}

		base.DoAktualisierung(DownloadDateiliste, NichtSynchronisiert);
	}

}
