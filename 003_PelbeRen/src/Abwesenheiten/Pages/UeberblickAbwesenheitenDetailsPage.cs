/*
 * Detail page that lists only the absence records a CDetailFilter has collected. The constructor
 * seeds a fresh CAbwesenheitenDoc with the filter's m_Daten and clears m_AktualisierungDirect.
 * BuildListData groups those same records by date on a worker thread and lets the document build
 * the list data from that grouping. The subtitle comes from the filter, and both menu hooks add no
 * entries.
 */
using PelbeRen.Abwesenheiten.Base;
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Abwesenheiten.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.Tabelle;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.Abwesenheiten.Pages
{
	class UeberblickAbwesenheitenDetailsPage :CAbwesenheitenView
	{
		private CDetailFilter m_DetailFilter;

		public UeberblickAbwesenheitenDetailsPage(CDetailFilter _DetailFilter) : base(null)
		{
			m_DetailFilter = _DetailFilter;
			m_bHasShortcutPageSchliessen = true;
			m_ToolbarOben.m_bHasMenuOption = false;

			m_AbwesenheitenDoc = new CAbwesenheitenDoc();
			m_AbwesenheitenDoc.m_XmlData.GetList().AddRange(m_DetailFilter.m_Daten);
			m_AktualisierungDirect = null;
		}

		public override string GetPageSubTitle()
		{
			return m_DetailFilter.GetFilterAlsText(" ");
		}

		protected override void AddContent_MainGridCtrl(bool bIsHoriz, CStackLayout Parent)
		{
			// Only the list control is added to the parent; bIsHoriz is not used.
			m_ListCtrl.AddTo(Parent);
		}

		protected override Task BuildListData()
		{
			return Task.Run(() =>
			{
				CAbwesenheitenTagListe AbwesenheitenTagListe = new CAbwesenheitenTagListe();

				// Reads the filter's records directly rather than the document's list, so both
				// start from the same m_Daten.
				foreach (XmlElementAbwesenheit Abwesenheit in m_DetailFilter.m_Daten)
				{
					// GetOrCreate yields the day entry for the record's date, so records sharing a
					// date go into one entry.
					AbwesenheitenTagListe.GetOrCreate(Abwesenheit.m_XmlDatum.Value).Insert(Abwesenheit);
				}

				m_AbwesenheitenDoc.BuildAbwesenheitenDataListeFrom(m_AbwesenheitenDataListe, AbwesenheitenTagListe, false);
			});
		}

		protected override void AddShortcutMenueEintraege()
		{
		}

		protected override void AddMenueEintraege()
		{
		}

	}
}
