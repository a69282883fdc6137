/*
 * Download page for material files, built on a new material document, that creates the material
 * file list step and the material file content step.
 */
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Material.DocView;
using ObbeNex.Base;
using ObbeNex.Download;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;

namespace PelbeRen.Material.Pages
{
	public class PageStammdatenDateiDownload_Material : PelbeRen.Pages.PageStammdatenDateiDownload
	{
		public PageStammdatenDateiDownload_Material()
				  : base(new CMaterialDoc())
		{
		}

		public override CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste( CAssistentSchritt_DatenaktualisierungBase _Parent )
		{
			return new Datenaktualisierung.CDatenaktualisierung_Dateiliste_Material( _Parent );
		}

		/// <summary>
		/// The content step receives the list step passed in, the same pairing that AddTo makes.
		/// </summary>
		public override CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent( CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste )
		{
			return new Datenaktualisierung.CDatenaktualisierung_DateiContent_Material( _Parent, _Dateiliste );
		}
	}
}
