/*
 * Builds the content view for one absence record. The constructor only stores the view, document
 * and record. When the base class asks for frame content, GetFrameContentList adds one action
 * list: date with time range, personnel, type and, if present, the additional text.
 */
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Abwesenheiten.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelbeRen.Abwesenheiten.Pages
{
	public class PageAbwesenheitenContent :CContentView
	{
		private CAbwesenheitenView m_AbwesenheitenView;
		private CAbwesenheitenDoc m_AbwesenheitenDoc;
		private XmlElementAbwesenheit m_Content;

		public PageAbwesenheitenContent(
			CAbwesenheitenView _AbwesenheitenView,
			CAbwesenheitenDoc _AbwesenheitenDoc,
			XmlElementAbwesenheit _Content
		) : base()
		{
			m_ToolbarOben.m_bHasMenuOption = true;
			m_AbwesenheitenView = _AbwesenheitenView;
			m_AbwesenheitenDoc = _AbwesenheitenDoc;
			m_Content = _Content;
		}

		private void AddFrameContent_Main(List<CFrameContent> content)
		{
			StringBuilder Item1Text = new StringBuilder();
			// The first row starts with the date value and gets the time range appended, with a
			// single space passed as the separator argument.
			Item1Text.Append(m_Content.m_XmlDatum.Value.ToString());
			CCommon.AppendText(Item1Text, m_Content.GetZeitbereichAlsText(), " ");

			List<CFrameContent_ActionListItem> Items = new List<CFrameContent_ActionListItem>();
			Items.Add(new CFrameContent_ActionListItem("", Item1Text.ToString()));
			Items.Add(new CFrameContent_ActionListItem("", m_Content.GetPersonalAlsText()));
			Items.Add(new CFrameContent_ActionListItem("", m_Content.GetTypAlsText()));
			// Additional text that is null, empty or only whitespace adds no row, so the list
			// never ends with a blank entry.
			if (!string.IsNullOrWhiteSpace(m_Content.m_XmlZusatztext.Value))
			{
				Items.Add(new CFrameContent_ActionListItem("", m_Content.m_XmlZusatztext.Value));
			}
			content.Add(new CFrameContent_ActionList(this, Items.ToArray()));
		}

		/// <summary>
		/// Adds a single-row action list under Title; a null or empty Text adds nothing.
		/// </summary>
		private void AddFrameContent_Text_H(List<CFrameContent> content, string Title, string Text)
		{
			if (string.IsNullOrEmpty(Text)) return;    // Keine Einträge eingetragen
			content.Add(new CFrameContent_ActionList(this, 
				new CFrameContent_ActionListItem[] { new CFrameContent_ActionListItem("", Text) }
				, Title));
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			AddFrameContent_Main(content);
		}
	}
}
