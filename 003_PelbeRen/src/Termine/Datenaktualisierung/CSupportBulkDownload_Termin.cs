/*
 * Splits one bulk appointment download across monthly documents, one per requested file name. Each
 * element is placed into the document whose name matches its own year and month. Only after every
 * element has been placed are all documents saved in parallel, so an unplaced element means
 * nothing is written.
 */
using PelbeRen.Datenaktualisierung;
using PelbeRen.Termine.WebServerDataXml;
using ObbeNex.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;

namespace PelbeRen.Termine.Datenaktualisierung;

class CSupportBulkDownload_Termin : CSupportBulkDownload
{
	public CSupportBulkDownload_Termin()
	{
		m_SupportBulkDownload = WebServerBase.Base.CServerSchnittstelleDaten.CSuppotBulkDownload.BstPlaner;
	}

	/// <summary>
	/// Builds the month name from the date in the Termine_YYYY_MM format and finds it with a
	/// case-insensitive linear search. It returns null when that month was not requested.
	/// </summary>
	private CTerminDoc_Bulk? Find(List<CTerminDoc_Bulk> TerminDocArray, T_Datum Datum)
	{
		string Filename = string.Format("Termine_{0:0000}_{1:00}", Datum.Jahr, Datum.Monat);
		foreach (CTerminDoc_Bulk Doc in TerminDocArray)
		{
			if (CCompare.CompareNoCase(Doc.Filename, Filename) == 0)
			{
				return Doc;
			}
		}

		return null;
	}

	/// <summary>
	/// Every requested name gets a document, even months without elements, so empty months are
	/// saved as empty files. If an element's month was not requested, the method stops with an
	/// error before any save.
	/// </summary>
	public override CSuccessResult OnDataLoaded_Bulk(CDownloadTaskWebServer_DateiContent DownloadTask, List<string> FNamen)
	{
		CWebServerDataXml_Termin? CastedTask = DownloadTask.m_Data as CWebServerDataXml_Termin;
		if (CastedTask == null)
		{
			return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_Termin");
		}

		List<CTerminDoc_Bulk> DokumentenCreatedList = new();

		foreach (string FName in FNamen)
		{
			DokumentenCreatedList.Add(new CTerminDoc_Bulk(FName));
		}

		// Jetzt alle Elemente auf die Dokumente verteilen:

		foreach (var Element in CastedTask.m_XmlTerminDoc.GetList())
		{
			CTerminDoc_Bulk? DocToAdd = Find(DokumentenCreatedList, Element.GetDatum());
			if (DocToAdd == null)
			{
				return CSuccessResult.Fehler("Termin für " + Element.GetDatum() + ". Wurde aber nicht als Datei angefordert!");
			}

			DocToAdd.m_XmlData.GetList().Add(Element);
		}

		// Alle Dokumente speichern:
		List<Task<CSuccessResult>> TaskArray = new List<Task<CSuccessResult>>();
		foreach (var DocToSave in DokumentenCreatedList)
		{
			string SaveDocFName = DocToSave.Filename + "." + DocToSave.GetProjektFilesExtension();
			TaskArray.Add(DocToSave.OnSaveDocument(SaveDocFName));
		}

		// The method waits for all saves first, then returns the first failure in request order,
		// or OK if there is none.
		Task.WhenAll(TaskArray).Wait();
		foreach (var Task in TaskArray)
		{
			if (!CSuccessResult.Success(Task.Result))
			{
				return Task.Result;
			}
		}

		return CSuccessResult.OK();
	}
}
