/*
 * Renders one absence record as a list row and opens its content page when tapped. The row text
 * joins time range, type, person and extra text. The person is left out when the user may only see
 * limited employees and the record is the user's own. Placeholder rows flagged as "Keine Planung"
 * show that fixed text and ignore taps. Text turns gray for past dates, and the background
 * alternates by the row's relative index.
 */
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Abwesenheiten.Pages;
using PelbeRen.Abwesenheiten.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using Microsoft.Maui.Graphics;
using System.Text;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Abwesenheiten.Base
{
	public class CAbwesenheitenListEntry : CAbwesenheitenListEntryBase
	{
		public XmlElementAbwesenheit m_Data;
		private CAbwesenheitenView m_AbwesenheitenView;
		private CAbwesenheitenDoc m_AbwesenheitenDoc;
		/// <summary>
		/// Position of the row within its group; its parity picks the alternating background color.
		/// </summary>
		private int m_RelIndex;

		public CAbwesenheitenListEntry(CAbwesenheitenView _AbwesenheitenView, CAbwesenheitenDoc _AbwesenheitenDoc, XmlElementAbwesenheit _Data, int _RelIndex)
		{
			m_Data = _Data;
			m_RelIndex = _RelIndex;
			m_AbwesenheitenView = _AbwesenheitenView;
			m_AbwesenheitenDoc = _AbwesenheitenDoc;
		}

		protected override string GetText()
		{
			StringBuilder Text = new StringBuilder();
			if (m_Data.bTempMarkierungIstKeinePlanungItem)
			{
				Text.Append("Keine Planung");
			}
			else
			{
				Text.Append(m_Data.GetZeitbereichAlsText());
				CCommon.AppendText(Text, m_Data.GetTypAlsText(), " ");
				string Person = m_Data.GetPersonalAlsText();
				if (!CZugangsrecht.Current.ZugangsInformation_Abwesenheiten.m_HabeAnzeigeFuerBeliebigeMitarbeiter)
				{
					string Nutzer = CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer;
					// The user name carries a " (A)" or " (M)" suffix. A record whose person text
					// plus either suffix equals it is the user's own, so the name is blanked:
					// person "X" matches user "X (M)".
					if ((Person + " (A)").Equals(Nutzer) || (Person + " (M)").Equals(Nutzer))
					{
						Person = "";
					}
				}
				CCommon.AppendText(Text, Person, " ");
				CCommon.AppendText(Text, m_Data.m_XmlZusatztext.Value, " ");
			}
			return Text.ToString();
		}

		public async override void Execute(PageBaseWithProgress page)
		{
			// Placeholder rows return before navigation, so no content page is ever opened for
			// them.
			if (m_Data.bTempMarkierungIstKeinePlanungItem)
			{
				return;
			}
			await page.StartNewPage(new PageAbwesenheitenContent(m_AbwesenheitenView, m_AbwesenheitenDoc, m_Data));
		}

		protected override T_Datum GetDatum()
		{
			return m_Data.m_XmlDatum.Value;
		}

		protected override Color GetTextColor()
		{
			if (!LiegtInVergangenheit())
			{
				return MFColors.m_ColorForeground;
			}
			return Colors.Gray;
		}

		protected override Color GetBkColor()
		{
			// Odd indices (1, 3, …) get color 2 and even ones, including 0, get color 1, so
			// neighboring rows alternate.
			if (m_RelIndex % 2 != 0)
			{
				return MFColors.m_ListViewItemColor2;
			}
			return MFColors.m_ListViewItemColor1;
		}
	}
}
