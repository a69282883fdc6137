/*
 * Adds a "Baustelle" menu button to the weather page. The button opens a tabbed dialog with a
 * single site-selection tab. Picking a site stores it in the page's Baustelle and closes the
 * dialog, so later location lookups in PageWetterMitBaustelleBase use that site.
 */
using PelbeRen.ZeitmgmtStdZettel.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.Stammdaten;
using FenveLio.Wetter;
using PelbeRen.ZeitmgmtBase.XMLElement;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;
using System.Collections.Generic;

namespace PelbeRen.Pages
{
	class CTabHeaderCtrlItem_BaustellenWahl : CTabHeaderCtrlItem_Baustelle
	{
		CWaehleBaustelle m_WaehleBaustelle;
		/// <summary>
		/// The base gets null as its second argument; the selection is passed on to the dialog
		/// through m_WaehleBaustelle.
		/// </summary>
		public CTabHeaderCtrlItem_BaustellenWahl(CWaehleBaustelle _Parent) : base(_Parent, null)
		{
			m_WaehleBaustelle = _Parent;
		}

		protected override void OnItemSelected(CBaustelleSelItem Item)
		{
			m_WaehleBaustelle.OnItemSelected(Item);
		}
	}

	class CWaehleBaustelle : CTabbedDialogBaseView
	{
		internal PageWetterPelbeRen m_Parent;
		public CWaehleBaustelle(PageWetterPelbeRen _Parent) : base(new CEmptyDocument())
		{
			m_Parent = _Parent;
		}

		protected override ITabbedDialogBaseTab AddTabs(IList<ITabbedDialogBaseTab> Array)
		{
			Array.Add(new CTabHeaderCtrlItem_BaustellenWahl(this));
			// Returns the first tab in the list, which is this selection tab when the list starts
			// empty.
			return Array[0];
		}

		internal void OnItemSelected(CBaustelleSelItem Item)
		{
			m_Parent.Baustelle = Item.m_Item;
			CloseNow();
		}
	}


	class PageWetterPelbeRen : PageWetterMitBaustelleBase
	{
		protected override void AddMenueEintraege()
		{
			base.AddMenueEintraege();

			AddMenuButton("Baustelle", OnWahlBaustelle);
		}

		private void OnWahlBaustelle()
		{
			StartNewPage(new CWaehleBaustelle(this));
		}
	}
}
