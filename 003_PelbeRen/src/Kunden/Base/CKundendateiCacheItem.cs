/*
 * Keeps the customer list read from one customer file in memory and tells whether that file has
 * changed since the last read. Each method creates a new CKundenDoc and builds the file name as
 * FName, a dot and the document's extension, then looks the file up through that document.
 * LeseDaten_CanBlock loads the file, fills Kunden and remembers the file's write time. FileChanged
 * compares the remembered time with the file's current write time.
 */
using PelbeRen.Kunden.DocView;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;

namespace PelbeRen.Kunden.Base
{
	public class CKundendateiCacheItem
	{
		string FName;
		public List<XmlElementKunde> Kunden;

		/// <summary>
		/// Stays null until LeseDaten_CanBlock succeeds, and FileChanged treats null as changed.
		/// </summary>
		DateTime? FileDate = null;

		public CKundendateiCacheItem(string _FName)
		{
			FName = _FName;
		}

		string GetFileName(CKundenDoc Doc)
		{
			return FName + "." + Doc.GetProjektFilesExtension();
		}

		/// <summary>
		/// Returns null when the file can be read, otherwise a message saying why it cannot.
		/// </summary>
		public string HabeKundendatei()
		{
			CKundenDoc Doc = new CKundenDoc();

			if (!Doc.HabeZugangsrecht())
				return "Fehlendes Kunden-Zugangsrecht";

			string filename = GetFileName(Doc);
			if (!Doc.GetFileWennEindeutigGrossKleinschreibung(filename).Exists)
				return "Kundendatei existiert nicht.";
			else
				return null;
		}

		public bool FileChanged()
		{
			CKundenDoc Doc = new CKundenDoc();

			string filename = GetFileName(Doc);
			ObbeNex.AcrIOReplacement.MFFSFile fileinfo = Doc.GetFileWennEindeutigGrossKleinschreibung(filename);
			// A missing file counts as unchanged, so a caller is not asked to reload a file it
			// cannot open.
			if (!fileinfo.Exists)
				return false ;

			return FileDate is null || CCompare.Compare(FileDate.Value, fileinfo.LastWriteTime) < 0;    
		}

		public string LeseDaten_CanBlock()
		{
			CKundenDoc Doc = new CKundenDoc();

			string filename = GetFileName(Doc);
			ObbeNex.AcrIOReplacement.MFFSFile fileinfo = Doc.GetFileWennEindeutigGrossKleinschreibung(filename);
			if (!fileinfo.Exists)
				return "Kundendatei existiert nicht.";

			// The document is opened with the name taken from the full path of the file that was
			// found, not with the name built above.
			filename = CFileHelper.GetFilename(fileinfo.FullName);
			CSuccessResult LoadResult = Doc.OnOpenDocumentNow(filename);
			if (!CSuccessResult.Success(LoadResult))
				return CSuccessResult.GetFehlermeldung(LoadResult);

			// The time is stored only after a successful load, so after a failed load FileChanged
			// still reports a change.
			FileDate = fileinfo.LastWriteTime;

			Kunden = Doc.m_Daten.m_XmlData.GetList();
			return null;
		}
	}
}
