/*
 * A tab titled "Planung" that shows maintenance scheduling in two frames, appointments first and
 * then the next planning. Each frame lists the period and note texts of its entries, or says
 * "nicht vorhanden" when there is no data. Both lists are read when the content is built, not in
 * the constructor.
 */
using System.Collections.Generic;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Base;
using Microsoft.Maui.Controls;
using PelbeRen.Dokument.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using PelbeRen.Pages;
using ObbeNex.Pages;
using ObbeNex.DocView;
using SkiaSharp;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;
using ObbeNex.AcrIOReplacement;
using PelbeRen.Dokument.IndexDatenbank;

namespace PelbeRen.Dokument.Pages
{
	public class CTabHeaderCtrlItem_Wartungsplanung : CTabHeaderCtrlItem_FrameContentList
	{
		XmlElementWartungTerminDaten m_TerminDaten;
		XmlElementWartungTerminDaten m_PlanDaten;

		public CTabHeaderCtrlItem_Wartungsplanung(PageBaseWithProgress _ParentContentPage, XmlElementWartungTerminDaten _TerminDaten, XmlElementWartungTerminDaten _PlanDaten) : base(_ParentContentPage, "Planung", null)
		{
			m_TerminDaten = _TerminDaten;
			m_PlanDaten = _PlanDaten;
		}

		void AddContent(List<CFrameContent> content, string Title, XmlElementWartungTerminDaten Daten)
		{
			// A missing list and an empty list are handled the same way, with one plain text frame
			// instead of an empty action list.
			if ((Daten == null) || (Daten.GetList().Count == 0))
			{
				content.Add(new CFrameContent_SimpleText(m_ParentContentPage, Title, "nicht vorhanden"));
			}
			else
			{
				List<CFrameContent_ActionListItem> ActionListItems = new List<CFrameContent_ActionListItem>();

				foreach (XmlElementWartungTerminDatenItem Item in Daten.GetList())
				{
					// Each item gives zero, one or two rows with empty labels: its period, then
					// its note, and blank or whitespace-only texts are skipped. A list whose items
					// are all blank still produces a frame, but one with no rows.
					if (!string.IsNullOrWhiteSpace(Item.m_XmlZeitraum.Value))
					{
						ActionListItems.Add(new CFrameContent_ActionListItem("",
							Item.m_XmlZeitraum.Value));
					}
					if (!string.IsNullOrWhiteSpace(Item.m_XmlNotiz.Value))
					{
						ActionListItems.Add(new CFrameContent_ActionListItem("",
							Item.m_XmlNotiz.Value));
					}
				}
				content.Add(new CFrameContent_ActionList(m_ParentContentPage, ActionListItems, Title));
			}
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			// The order of these calls sets the on-screen order of the two frames.
			AddContent(content, "Termine", m_TerminDaten);
			AddContent(content, "nächste Planung", m_PlanDaten);
		}
	}
}
