/*
 * Shows one customer as a tabbed page. AddAsTabs builds the tabs, the first one opens first and
 * the customer's name is the subtitle. When a reminder can be created, the toolbar menu is turned
 * on and its entries come from reminder data that is already filled with "wegen" plus the name and
 * with this customer.
 */
using PelbeRen.Base;
using PelbeRen.Dokument.Pages;
using PelbeRen.Kunden.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;

namespace PelbeRen.Kunden.Pages
{
	class PageKundenContent : CBaseTabbedView, IErinnerungErstellen
	{
		XmlElementKunde m_Content;

		public PageKundenContent(XmlElementKunde _Content)
		{
			m_Content = _Content;

			if (CErinnerungErstellenDaten_Direkt.m_bHabeEinenZugriff)
				((CToolbarWithMenu)m_ToolbarOben).m_bHasMenuOption = true;
		}

		protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
		{
			CTabHeaderCtrlItem_KundeBase.AddAsTabs(this, Array, m_Content);

			// AddAsTabs always adds the address tab first, so index 0 exists.
			return Array[0];
		}

		public override string GetPageSubTitle()
		{
			return m_Content.GetName();
		}

		public CErinnerungErstellenDaten GetErinnerungErstellenDaten()
		{
			// For a customer named "Muster" the reminder text becomes "wegen Muster", and the
			// customer is put into the reminder's customer list.
			return new CErinnerungErstellenDaten_Direkt(this) { m_Text = "wegen " + m_Content.GetName(), m_Kunden = { m_Content } };
		}

		protected override void AddMenueEintraege()
		{
			GetErinnerungErstellenDaten().AddMenueEintraege(this);
		}
	}
}
