/*
 * Material master data document that ties the generic document base to material elements. It fixes
 * the folder Material and the extension XMAT. It creates the material view, file list page and
 * download page, and checks the material access right.
 */
using PelbeRen.Base;
using PelbeRen.DocView;
using PelbeRen.Konfiguration;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using WebServerBase.Zugriffsrechte;
using PelbeRen.Material.Pages;
using PelbeRen.Material.XMLElement;
using PelbeRen.Pages;

namespace PelbeRen.Material.DocView
{
	public class CMaterialDoc : PelbeRen.DocView.CStammdatenDocument<XmlElementMaterial>
	{
		public static readonly string Extension = "XMAT";
		public static readonly string BasePath = "Material";
		public static readonly string DefaultDateiname = "Posten";

		public CMaterialDoc() : base(new XmlElementMaterialDoc())
		{
		}

		public override PageBaseWithProgress CreatePageDateiliste()
		{
			return new Pages.PageMaterialDateiListe();
		}

		public override CView CreateView()
		{
			return new CMaterialView( this );
		}

		public override string GetProjektFilesBasePath()
		{
			return BasePath;
		}

		public override string GetProjektFilesExtension()
		{
			return Extension;
		}

		public override string GetProjektTitle()
		{
			return "Material";
		}

		public override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_StammdatenMaterial.m_MainZugang;
		}

		/// <summary>
		/// Returns the configured CKonfiguration value, while the content update step uses the
		/// static DefaultDateiname, so the two names can differ.
		/// </summary>
		protected override string GetDefaultDateiname()
		{
			return CKonfiguration.m_StdDateiMaterial;
		}

		/// <summary>
		/// Registers only m_Daten, so whatever element is assigned there is what gets loaded or
		/// saved; the content update assigns it before saving.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave( bool bSave, int Version )
		{
			AddXmlElement(m_Daten);
		}

		public override PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
		{
			return new PageStammdatenDateiDownload_Material();
		}
	}
}
