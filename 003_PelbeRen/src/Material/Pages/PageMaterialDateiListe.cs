/*
 * File list page for material documents; all behaviour comes from the generic base typed with
 * CMaterialDoc.
 */
using PelbeRen.Material.DocView;
using ObbeNex.Base;
using ObbeNex.Pages;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Material.Pages
{
	internal class PageMaterialDateiListe : PelbeRen.Pages.PageStammdatenDateiListe<CMaterialDoc>
	{
		public PageMaterialDateiListe()
		{
		}
	}
}
