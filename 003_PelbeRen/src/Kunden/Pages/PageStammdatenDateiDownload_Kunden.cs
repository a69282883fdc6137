/*
 * Download page for customer master files. The base receives a new CKundenDoc, and this class
 * supplies the customer file list step and content step, the same pair that
 * CAktualisierungDirect_Kunden registers.
 */
using PelbeRen.Datenaktualisierung;
using PelbeRen.Kunden.Datenaktualisierung;
using PelbeRen.Kunden.DocView;
using PelbeRen.Pages;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Kunden.Pages
{
	public class PageStammdatenDateiDownload_Kunden : PageStammdatenDateiDownload
	{
		public PageStammdatenDateiDownload_Kunden()
			: base(new CKundenDoc())
		{
		}

		public override CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent)
		{
			return new CDatenaktualisierung_Dateiliste_Kunden(_Parent);
		}

		/// <summary>
		/// The content step gets the list step passed in by the base, so it works on the list that
		/// step delivers.
		/// </summary>
		public override CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
		{
			return new CDatenaktualisierung_DateiContent_Kunden(_Parent, _Dateiliste);
		}
	}
}
