/*
 * A tab titled "Kalkulation" that holds project calculation data. It shows only a single text
 * frame saying the data is available only in the main program. AddUeberblick can build an action
 * list with one row per calculation item; the T_GetValue function it is given, IstValue or
 * DifferenzValue, chooses which value each row shows.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;
using ObbeNex.Controls;
using ObbeNex.AcrIOReplacement;
using WebServerBase.Base;
using System.Security.Cryptography;
using ObbeNex.XMLHelper;
using PelbeRen.Dokument.XMLElement;

namespace PelbeRen.Dokument.Pages
{
	public class CTabHeaderCtrlItem_ProjektKalkulation: CTabHeaderCtrlItem_FrameContentList
	{
		XmlElementPrjKalkDaten m_Daten;

		public CTabHeaderCtrlItem_ProjektKalkulation(PageBaseWithProgress _ParentContentPage, XmlElementPrjKalkDaten _Daten): base(_ParentContentPage, "Kalkulation", null)
		{
			m_Daten = _Daten;
		}
		public delegate double T_GetValue(XmlElementPrjKalkDatenItem Item);
		double IstValue(XmlElementPrjKalkDatenItem Item)
		{
			return Item.IstValue();
		}
		double DifferenzValue(XmlElementPrjKalkDatenItem Item)
		{
			return Item.DifferenzValue();
		}
		/// <summary>
		/// Each row shows the item's label and its value to two decimals, followed by a space and
		/// the unit; for example 12.5 with unit "h" becomes the two-decimal form of 12.5, then "
		/// h".
		/// </summary>
		void AddUeberblick(List<CFrameContent> content, string Title, T_GetValue GetValueFct)
		{
			List<CFrameContent_ActionListItem> ActionListItems = new List<CFrameContent_ActionListItem>();

			foreach (XmlElementPrjKalkDatenItem Item in m_Daten.GetList())
			{
				double d = GetValueFct(Item);

				ActionListItems.Add(new CFrameContent_ActionListItem(Item.m_XmlLabel.Value,
					string.Format("{0} {1}",
					CCommon.FormatLocale(d, 2),
					Item.m_XmlEinheit.Value)));
			}
			content.Add(new CFrameContent_ActionList(m_ParentContentPage, ActionListItems, Title));
		}

		void AddAdresse(List<CFrameContent> content, string Title, XmlElementBstAnschrift Anschrift)
		{
			content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "Anschrift " + Title, Anschrift.m_XmlAdresse.Value));
		}

		protected override void GetFrameContentList(List<CFrameContent> content)
		{
			// The empty title leaves the frame without a heading.
			content.Add(new CFrameContent_SimpleText(m_ParentContentPage, "", "Daten nur im Hauptprogramm verfügbar"));
		}
	}
}
