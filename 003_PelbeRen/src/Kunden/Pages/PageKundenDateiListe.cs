/*
 * File list page for customer documents, with all its behaviour coming from the generic base typed
 * to CKundenDoc.
 */
using PelbeRen.Kunden.DocView;
using PelbeRen.Pages;

namespace PelbeRen.Kunden.Pages
{
	class PageKundenDateiListe : PageStammdatenDateiListe<CKundenDoc>
	{
		public PageKundenDateiListe()
		{
		}
	}
}
