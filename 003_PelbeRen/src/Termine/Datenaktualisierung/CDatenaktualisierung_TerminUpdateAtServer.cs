/*
 * Uploads locally pending appointment changes one by one and records the outcome of each in the
 * pending-changes document. DoAktualisierung sets m_CurItem before every base run, and
 * CreateDownloadTask builds the request from that field, so the two depend on this call order.
 * After each item the document is saved again. The step returns an error summary whenever any item
 * still needs another attempt.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.DownloadTask;
using PelbeRen.Termine.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;
namespace PelbeRen.Termine.Datenaktualisierung;

public class CDatenaktualisierung_TerminUpdateAtServer : CDatenaktualisierung_MFBase<CDownloadTaskWebServer_TerminUpdateAtServer>
{
	/// <summary>
	/// This is the item currently being uploaded. CreateDownloadTask reads it, so it must be
	/// assigned before each base.DoAktualisierung call.
	/// </summary>
	XmlElementTerminUpdateAtServerItem m_CurItem;
	const string Singular = "Änderung";
	const string Plural = "Änderungen";

	public CDatenaktualisierung_TerminUpdateAtServer(CAssistentSchritt_DatenaktualisierungBase? _Parent)
		: base(_Parent)
	{
		// The lock object "Termin" is the same one the appointment edit views use.
		m_strDocumentLockObject = "Termin";
	}

	public override string GetBezeichnung()
	{
		return "ausstehende Terminänderungen synchronisieren";
	}

	/// <summary>
	/// A server success returns OK carrying the server warning text. A failure returns the server
	/// error text.
	/// </summary>
	protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_TerminUpdateAtServer DownloadTask)
	{
		if (DownloadTask.m_XmlData.m_Result.m_XmlSuccess.Value)
		{
			return CSuccessResult.OK(DownloadTask.m_XmlData.m_Result.m_XmlWarnung.Value);
		}
		return CSuccessResult.Fehler(DownloadTask.m_XmlData.m_Result.m_XmlFehler.Value);
	}

	protected override CDownloadTaskWebServer_TerminUpdateAtServer CreateDownloadTask()
	{
		return new CDownloadTaskWebServer_TerminUpdateAtServer(m_CurItem);
	}

	/// <summary>
	/// The method returns OK early in three cases: there is no pending file, loading the file
	/// failed (the load result is returned instead), or the list is empty.
	/// </summary>
	protected override CSuccessResult DoAktualisierung()
	{
		List<XmlElementTerminUpdateAtServerItem> RetryList = new List<XmlElementTerminUpdateAtServerItem>();

		CTerminDocPendingUpdateData Doc = new();
		if (!Doc.FileExists())
		{
			// Nichts zu aktualisieren
			return CSuccessResult.OK();
		}

		var LoadTask = Doc.OnOpenDocument();
		LoadTask.Wait();
		if (!CSuccessResult.Success(LoadTask.Result))
		{
			return LoadTask.Result;
		}

		if (Doc.m_DataUpdateAtServer.GetList().Count == 0)
		{
			return CSuccessResult.OK();
		}

		List<XmlElementTerminUpdateAtServerItem> UploadList = Doc.m_DataUpdateAtServer.GetList();
		// The loop runs from the end, so RemoveAt does not shift items that have not been visited
		// yet. For three items the progress reads 3/3, then 2/3 or 2/2 if an item was removed, and
		// so on.
		for (int Count = UploadList.Count - 1; Count >= 0; Count--)
		{
			SetProgress(0, string.Format("{0}/{1}", Count + 1, UploadList.Count));
			this.m_CurItem = UploadList[Count];
			// An item that already failed in an earlier run is skipped and stays in the document.
			if (m_CurItem.WarBereitsFehlerBeimUpload())
			{
				// Im letzten DatenupdateVorgang gab es einen Fehler beim Hochladen, nicht mehr versuchen
				continue;
			}
			CSuccessResult UploadResult = base.DoAktualisierung();
			// An item flagged to ignore errors is dropped whatever the upload result. A success
			// with a warning is kept with the warning stored. A plain success is removed. A
			// failure is kept, and its message is stored unless the cause was no connection.
			if (m_CurItem.m_XmlIgnoriereFehlerBeiUpdate.Value)
			{
				// Ignorieren, nicht merken, nicht weiter hochzuladne
				UploadList.RemoveAt(Count);
			}
			else if (CSuccessResult.Success(UploadResult))
			{
				if (!string.IsNullOrEmpty(UploadResult.SuccessMeldung))
				{
					RetryList.Add(m_CurItem);
					m_CurItem.m_XmlWarnungSyncServer.Value = UploadResult.SuccessMeldung;
				}
				else
				{
					UploadList.RemoveAt(Count); // Soll nicht gemerkt werden, da OK
				}
			}
			else
			{
				RetryList.Add(m_CurItem);

				if (!CSuccessResult_FehlerKeineVerbindung.IstFehlerKeineVerbindung(UploadResult))
				{
					m_CurItem.m_XmlFehlermeldungSyncServer.Value = CSuccessResult.GetFehlermeldung(UploadResult);
				}
			}

			// The document is saved after every item so that completed uploads are not sent again
			// if a later item hangs. The save result is deliberately not acted on.
			var SaveTask = Doc.OnSaveDocument();
			SaveTask.Wait();
			// Ergebnis ignorieren, Hauptsache gemerkt, dass der Upload schon funktioniert hat
			CSuccessResult.Success(SaveTask.Result);

			// Liste muss neu heruntergeladen werden, da dort ja
			UploadList = Doc.m_DataUpdateAtServer.GetList();
		}

		if (RetryList.Count > 0)
		{
			// The counts come from the whole document, so items skipped earlier are included too.
			int NotSync = Doc.GetCountNotSync();
			int OnlyWarnung = Doc.GetCountOnlyWarning();
			string Fehler = BuildWarnung(NotSync,OnlyWarnung);
			return CSuccessResult.Fehler(Fehler);
		}

		return CSuccessResult.OK();
	}

	/// <summary>
	/// Items with errors are the total not synced minus those with only warnings. For example,
	/// NotSync 3 and OnlyWarning 1 gives "2 Änderungen noch nicht synchronisiert" and then "1
	/// Änderung mit Warnungen" on the next line.
	/// </summary>
	public static string BuildWarnung(int NotSync, int OnlyWarning)
	{
		int OnlyFehler = NotSync - OnlyWarning;
		return $"{OnlyFehler} {(OnlyFehler == 1 ? Singular : Plural)} noch nicht synchronisiert" +
			$"\n{OnlyWarning} {(OnlyWarning == 1 ? Singular : Plural)} mit Warnungen";
	}

	protected override CDatenstandInfo? GetDatenstandInfo()
	{
		return null;
	}

	protected override CDatenaktualisierungNetworkProperty GetNetwork()
	{
		return CDatenaktualisierungNetworkConfig.Current.m_Termin;
	}

	protected override bool HabeZugangsrecht()
	{
		return CZugangsrecht.Current.ZugangsInformation_Termine.m_MainZugang;
	}
}
