/*
 * Update step that fetches material file content from the server and stores it locally as a
 * material document. It supplies its command, label, access right check, file name, folder and
 * extension. It also creates a material data holder for each download task. When data arrives,
 * OnDataLoaded copies the downloaded material element into a new document and saves it under the
 * given name plus the document extension.
 */
using PelbeRen.Material.DocView;
using PelbeRen.Material.WebServerDataXml;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.Download;
using System.Threading.Tasks;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Material.Datenaktualisierung
{
	public class CDatenaktualisierung_DateiContent_Material : CDatenaktualisierung_StammdatenDateiContent_MFBase
	{
		public CDatenaktualisierung_DateiContent_Material( CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste )
			: base (_Parent, _Dateiliste)
		{
			if (WebServerBase.Zugangsdaten.CZugangsdaten.IstVerbindungsTypMobilKonverter)
			{
				// Mobilkonverter hat die Konfiguration nicht abgefragt, man soll trotzdem alle aktualisieren:
				m_bUpdateOnlyExistentFiles = false;
			}
		}

		public override string GetBezeichnung()
		{
			return "Materialdatei";
		}

		public override string GetCommand()
		{
			return "XamFileMat";
		}

		protected override bool HabeZugangsrecht()
		{
			return WebServerBase.Zugriffsrechte.CZugangsrecht.Current.ZugangsInformation_StammdatenMaterial.m_MainZugang;
		}

		protected override string GetDefaultDateiname()
		{
			return CMaterialDoc.DefaultDateiname;
		}

		protected override string GetSubDirName()
		{
			return CMaterialDoc.BasePath;
		}

		protected override string GetExtension()
		{
			return CMaterialDoc.Extension;
		}

		protected override CWebServerDataXml GetWebServerDataXml( CDownloadTask Task )
		{
			return new CWebServerDataXml_Material( Task );
		}

		/// <summary>
		/// Waits for the save synchronously, because the override returns a plain CSuccessResult
		/// and not a task.
		/// </summary>
		protected override CSuccessResult OnDataLoaded( CDownloadTaskWebServer_DateiContent DownloadTask, string FName )
        {
			if( DownloadTask.m_Data is CWebServerDataXml_Material data )
			{
				var MaterialDoc = new CMaterialDoc();
				MaterialDoc.m_Daten = data.m_XmlMaterialDoc;
				// For example, FName "Posten" gives "Posten.XMAT".
				var DestName = FName + "." + MaterialDoc.GetProjektFilesExtension();
				var SaveTask = MaterialDoc.OnSaveDocument( DestName );
				SaveTask.Wait();
				return SaveTask.Result;
			}
			// Reached when the task holds no data or data of another type; a failure result is
			// returned instead of an exception.
			return CSuccessResult.Fehler( "Interner Fehler: keine Daten im Typ CWebServerDataXml_Material" );
		}

		protected override CDatenstandInfo GetDatenstandInfo()
		{
			return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropMaterial;
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return PelbeRen.Base.CDatenaktualisierungNetworkConfig.Current.m_Material;
		}
	}
}
