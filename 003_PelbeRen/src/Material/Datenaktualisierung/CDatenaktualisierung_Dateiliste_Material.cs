/*
 * Update step that fetches the material file list. It uses the command XamFileListMat, the
 * material access right and the material network settings; everything else comes from the base
 * file list step. AddTo and the material download page hand its instance to the material content
 * step.
 */
using PelbeRen.Material.DocView;
using PelbeRen.Material.WebServerDataXml;
using ObbeNex.Base;
using ObbeNex.Download;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Material.Datenaktualisierung
{
	public class CDatenaktualisierung_Dateiliste_Material : CDatenaktualisierung_Dateiliste
	{
		public CDatenaktualisierung_Dateiliste_Material( CAssistentSchritt_DatenaktualisierungBase _Parent )
			: base (_Parent)
		{
		}

		public override string GetBezeichnung()
		{
			return "Materialdateiliste";
		}

		public override string GetCommand()
		{
			return "XamFileListMat";
		}

		protected override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_StammdatenMaterial.m_MainZugang;
		}

		protected override CDatenaktualisierungNetworkProperty GetNetwork()
		{
			return PelbeRen.Base.CDatenaktualisierungNetworkConfig.Current.m_Material;
		}
	}
}
