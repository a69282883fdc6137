/*
 * Configures the download of monthly absence files for the generic data refresh step: label,
 * server command, network setting, access right, local folder and extension. It decides which
 * month files to request, skipping those already stored locally. Each downloaded XML payload is
 * wrapped in an absence document and saved under the downloaded name. When the server supports
 * bulk transfer, bulk download is enabled before the base class performs the refresh.
 */
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Abwesenheiten.WebServerDataXml;
using PelbeRen.Base;
using FenveLio.Datenaktualisierung;
using ObbeNex;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Download;
using System;
using System.Collections.Generic;
using WebServerBase.Assistenten;
using WebServerBase.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Abwesenheiten.Datenaktualisierung
{
	public class CDatenaktualisierung_DateiContent_Abwesenheiten : CDatenaktualisierung_StammdatenDateiContent_MFBase
	{
		public CDatenaktualisierung_DateiContent_Abwesenheiten(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
					: base(_Parent, _Dateiliste)
		{
		}

		public override string GetBezeichnung()
		{
			return "Abwesenheitsdatei";
		}

		public override string GetCommand()
		{
			return "XamFileAbwesenheiten";
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return CDatenaktualisierungNetworkConfig.Current.m_Abwesenheiten;
		}

		protected override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_MainZugang;
		}

		protected override string GetDefaultDateiname()
		{
			// No single default file name is used; the names to fetch come from the month list
			// built below.
			return null;
		}

		protected override string GetSubDirName()
		{
			return CAbwesenheitenMonatDoc.BasePath;
		}

		protected override string GetExtension()
		{
			return CAbwesenheitenMonatDoc.Extension;
		}

		protected override CWebServerDataXml GetWebServerDataXml(CDownloadTask Task)
		{
			return new CWebServerDataXml_Abwesenheiten(Task);
		}

		protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_DateiContent DownloadTask, string FName)
		{
			CWebServerDataXml_Abwesenheiten Content = DownloadTask.m_Data as CWebServerDataXml_Abwesenheiten;
			// A task carrying any other data type yields an error result instead of an exception.
			if (Content == null)
			{
				return CSuccessResult.Fehler("Interner Fehler: keine Daten im Typ CWebServerDataXml_Abwesenheiten");
			}

			CAbwesenheitenDoc Dok = new CAbwesenheitenDoc();
			Dok.m_XmlData = Content.m_XmlAbwesenheitenDoc;
			// The local file name is the downloaded name plus the document's project extension.
			string HIDName = FName + "." + Dok.GetProjektFilesExtension();
			// .Result blocks until the asynchronous save completes, and its success result becomes
			// this method's result.
			return Dok.OnSaveDocument(HIDName).Result;
		}

		private bool FilenameExists(IEnumerable<MFFSFile> LokalFiles, string Filename)
		{
			foreach (MFFSFile LokalFile in LokalFiles)
			{
				if (CCompare.CompareNoCase(LokalFile.Name, Filename) == 0)
				{
					return true;
				}
			}
			return false;
		}

		protected override void AnpassenDownloadDateiliste(List<string> DownloadDateiliste, IEnumerable<MFFSFile> LokalFiles, bool bHasFiles)
		{
			CAbwesenheitenDoc Dok = new CAbwesenheitenDoc();

			DateTime DatumStart = DateTime.Now;

			// The range covers three years: the previous, the current and the next, with twelve
			// months each, so at most 36 names are queued.
			int Jahr_Start = DatumStart.Year - 1;
			int Jahr_Ende = DatumStart.Year + 1;

			for (int Jahr = Jahr_Start; Jahr <= Jahr_Ende; Jahr++)
			{
				for (int Monat = 1; Monat <= 12; Monat++)
				{
					// The year is zero-padded to four digits and the month to two, so month 3
					// becomes "03".
					string Dateiname = string.Format("Urlaub_{0:0000}_{1:00}", Jahr, Monat);
					string DateinameMitExt = Dateiname + "." + Dok.GetProjektFilesExtension();
					// Months already present locally (name with extension) are skipped. Missing
					// ones are queued without the extension.
					if (FilenameExists(LokalFiles, DateinameMitExt))
					{
						continue;
					}
					DownloadDateiliste.Add(Dateiname);
				}
			}
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return CInfoUeberDatenstand.Current.m_PropAbwesenheiten;
		}

		protected override void DoAktualisierung(List<string> DownloadDateiliste, List<(string, CSuccessResult)> NichtSynchronisiert)
		{
			// Bulk download is set before the base refresh runs. Otherwise m_SupportBulkDownload
			// keeps whatever value it already had.
			if (CServerSchnittstelleDaten.m_bSupportBulkTransferTermineBstPlanerAbwesenheiten)
			{
				m_SupportBulkDownload = new CSupportBulkDownload_Abwesenheiten();
			}
			base.DoAktualisierung(DownloadDateiliste, NichtSynchronisiert);
		}
	}

}
