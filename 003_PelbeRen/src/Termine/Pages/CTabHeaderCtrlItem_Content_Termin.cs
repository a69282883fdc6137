/*
 * Builds the read-only summary rows of an appointment as an action list. GetFrameContentList picks
 * between two layouts: blocked-time entries get a short date, participants and reason list, and
 * all other appointments get time, optional reminder, participants, occasion, and rows for status,
 * category and repetition that appear only when they differ from the plain case.
 */
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;
using System.Text;

namespace PelbeRen.Termine.Pages
{
	internal class CTabHeaderCtrlItem_Content_Termin : ObbeNex.Controls.CTabHeaderCtrlItem_FrameContentList
	{
		protected XmlElementTermin m_Content;

		public CTabHeaderCtrlItem_Content_Termin(PageBaseWithProgress _ParentContentPage, XmlElementTermin _Content) : base(_ParentContentPage, "Termin", "")
		{
			m_Content = _Content;
		}

		private void AddFrameContent_Freihalten(List<CFrameContent> content)
		{
			// For a repeating block the end date is appended after a " - " separator, giving a
			// date range; otherwise only the single date is shown.
			StringBuilder datum = new StringBuilder(m_Content.GetDatumAsString());
			if (m_Content.m_XmlTerminWiederholen.Value)
			{
				datum.AppendText($"{m_Content.m_XmlDatumEnde.Value}", " - ");
			}

			content.Add(new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[]
			{
				new CFrameContent_ActionListItem("", datum.ToString()),
				new CFrameContent_ActionListItem("für", m_Content.GetZeilenInfoInternBeteiligte()),
				new CFrameContent_ActionListItem("Grund", m_Content.m_XmlAnlass.Value),
			}, "Freihalten", null));
		}
		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			// Blocked-time entries use their own layout and skip all rows below.
			if (m_Content.IstFreihalten())
			{
				AddFrameContent_Freihalten(content);
				return;
			}

			//Zeit erstellen
			StringBuilder zeitSb = new StringBuilder();
			zeitSb.AppendText($"{m_Content.GetDatum()}", "  ");

			zeitSb.AppendText($"{m_Content.GetStartzeit()}", "  ");

			// The end time and duration are added only when the end differs from the start time;
			// an appointment starting and ending at the same time shows only date and start.
			if (m_Content.m_XmlEnde.Value.Compare(m_Content.GetStartzeit()) != 0)
			{
				zeitSb.AppendText($"{m_Content.m_XmlEnde.Value}", " - ");
				zeitSb.AppendText($"({m_Content.GetDauerAsString()})", " ");
			}

			List<CFrameContent_ActionListItem> actionItems = new List<CFrameContent_ActionListItem>();
			actionItems.Add(new CFrameContent_ActionListItem("Uhrzeit", zeitSb.ToString()));
			if (m_Content.m_XmlErinnerung.Value)
			{
				actionItems.Add(new CFrameContent_ActionListItem("Erinnerung", m_Content.GetErinnerungAsString()));
			}
			actionItems.Add(new CFrameContent_ActionListItem("Interne", m_Content.GetZeilenInfoInternBeteiligte()));
			actionItems.Add(new CFrameContent_ActionListItem("Anlass", m_Content.m_XmlAnlass.Value));

			// Status and category rows are omitted for the default values (fixed status, normal
			// appointment), so only deviations are listed.
			if (m_Content.m_XmlStatus.Value != XmlElementTermin.STATUS_FEST) actionItems.Add(new CFrameContent_ActionListItem("Status", m_Content.GetStatusAsString()));
			if (m_Content.m_XmlKategorie.Value != XmlElementTermin.TERMINTYP_NORMALER_TERMIN) actionItems.Add(new CFrameContent_ActionListItem("Kategorie", m_Content.GetKategorieAsString()));

			if (m_Content.m_XmlTerminWiederholen.Value)
			{
				// The repetition row combines the pattern text with the start and end dates of the
				// series.
				actionItems.Add(new CFrameContent_ActionListItem("Wiederholung", $"{m_Content.GetWiederholungAsString()} {m_Content.m_XmlDatumStart.Value}-{m_Content.m_XmlDatumEnde.Value}"));
			}
			content.Add(new CFrameContent_ActionList(m_ParentContentPage, actionItems, ""));
		}
	}
}
