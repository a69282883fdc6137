/*
 * Downloads the content of customer files with the command "XamFileKnd" and saves each one as a
 * customer document. Its overrides give the base class the folder, extension and default file name
 * from CKundenDoc. They also give the access right, the network setting and the data state entry
 * for customers. The base class calls OnDataLoaded once the data has arrived, and there the parsed
 * CWebServerDataXml_Kunden becomes a file on disk.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Kunden.DocView;
using PelbeRen.Kunden.WebServerDataXml;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.Download;
using ObbeNex.DocView;
using WebServerBase.Assistenten;
using WebServerBase.DownloadTask;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Kunden.Datenaktualisierung
{
	public class CDatenaktualisierung_DateiContent_Kunden : CDatenaktualisierung_StammdatenDateiContent_MFBase
	{
		public CDatenaktualisierung_DateiContent_Kunden(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
			: base(_Parent, _Dateiliste)
		{
			// For the mobile converter connection type, this clears the base-class flag named for
			// updating only files that already exist.
			if (CZugangsdaten.IstVerbindungsTypMobilKonverter)
				m_bUpdateOnlyExistentFiles = false;
		}

		public override string GetBezeichnung()
		{
			return "Kundendatei";
		}

		public override string GetCommand()
		{
			return "XamFileKnd";
		}

		protected override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang;
		}

		protected override string GetDefaultDateiname()
		{
			return CKundenDoc.DefaultDateiname;
		}

		protected override string GetSubDirName()
		{
			return CKundenDoc.BasePath;
		}

		protected override string GetExtension()
		{
			return CKundenDoc.Extension;
		}

		protected override CWebServerDataXml GetWebServerDataXml(CDownloadTask Task)
		{
			return new CWebServerDataXml_Kunden(Task);
		}

		protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
		{
			// The as-cast gives null if the task carries a different data type, and that case is
			// returned as an error instead of throwing.
			CWebServerDataXml_Kunden Data = DownloadTask.m_Data as CWebServerDataXml_Kunden;
			if (Data == null)
				return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_Kunden");

			CKundenDoc Doc = new CKundenDoc();
			// The document's data is replaced with the downloaded XML document, so the save below
			// writes the downloaded content.
			Doc.m_Daten = Data.m_XmlKundenDoc;
			// This uses the same naming scheme as CKundendateiCacheItem, so FName "Kunden" becomes
			// "Kunden.XKND" and the cache item finds the file.
			string filename = FName + "." + Doc.GetProjektFilesExtension();

			Task<CSuccessResult> saveTask = Doc.OnSaveDocument(filename);
			// Wait blocks the calling thread until the save is done. If the save task fails, Wait
			// throws an AggregateException rather than returning a result.
			saveTask.Wait();

			return saveTask.Result;
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return CInfoUeberDatenstand.Current.m_PropKunden;
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return CDatenaktualisierungNetworkConfig.Current.m_Kunden;
		}

		/// <summary>
		/// Adds nothing to the base list.
		/// </summary>
		protected override void BuildDownloadDateiliste(List<string> DownloadDateiliste)
		{
			base.BuildDownloadDateiliste(DownloadDateiliste);
		}
	}
}
