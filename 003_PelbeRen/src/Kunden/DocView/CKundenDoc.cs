/*
 * Describes customer master data documents: the folder "Kunden", the extension "XKND", the default
 * file name and the customer access right. It also creates the customer pages and view. The update
 * classes and CKundendateiCacheItem read the static fields, so downloaded files land where the
 * cache looks for them.
 */
using PelbeRen.DocView;
using PelbeRen.Kunden.Pages;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Pages;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Kunden.DocView
{
	public class CKundenDoc : CStammdatenDocument<XmlElementKunde>
	{
		public static readonly string Extension = "XKND";
		public static readonly string BasePath = "Kunden";

		public static readonly string DefaultDateiname = "Kunden";

		/// <summary>
		/// When this is not blank, CKundenView narrows its list to this search term and may skip
		/// the list entirely.
		/// </summary>
		public string m_strSuchbegriffOnStart = null;

		public CKundenDoc()
			: base(new XmlElementKundenDoc())
		{
		}

		public override PageBaseWithProgress CreatePageDateiliste()
		{
			return new PageKundenDateiListe();
		}

		public override ObbeNex.DocView.CView CreateView()
		{
			return new CKundenView(this);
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
			return "Kunden";
		}

		public override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_StammdatenKunden.m_MainZugang;
		}

		protected override string GetDefaultDateiname()
		{
			return DefaultDateiname;
		}

		/// <summary>
		/// Registers m_Daten as the XML element for both loading and saving, whatever the version.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_Daten);
		}

		public override PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
		{
			return new PageStammdatenDateiDownload_Kunden();
		}
	}
}
