/*
 * Builds the service tab, which combines a multi-select list of predefined activities with a
 * free-text entry. The entry holds the real result: a '|'-separated list. Checking or unchecking a
 * list item rewrites that text through SetCheck, and GetMultiSelText returns it. Predefined
 * activities come from the master-data document read in the background. InitFrom preselects
 * matching entries and queues the full stored text, which UpdateUI then places into the entry
 * once.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.Pages;
using PelbeRen.ZeitmgmtBase.Pages;
using System;
using System.Collections.Generic;
using System.Text;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using Microsoft.Maui.Controls;
using ObbeNex.XMLHelper;
using PlattformSpecific.NotificationImpl;
using ObbeNex.Data;
using ObbeNex.AssistentBase;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
	/// <summary>
	/// A plain selectable entry whose only data is its display text.
	/// </summary>
	public class CLeistungSelItem
			: CListViewItemForSelection
	{
		string m_Text;

		public override string GetText()
		{
			return m_Text;
		}

		public CLeistungSelItem(
				string _Text,
				CLabelCurrentSelections _LabelCurrentSelections
				)
				: base(_LabelCurrentSelections)
		{
			m_Text = _Text;
		}
	}

	public class CTabHeaderCtrlItem_Leistung
		: CTabHeaderCtrlItem_ListViewForSelection<CLeistungSelItem>,
		ITabbedDialogBaseTab
	{
		/// <summary>
		/// Separates multiple activities both in the stored item text and in the free-text entry.
		/// </summary>
		const char m_MultiSelTrenner = '|';
		private Microsoft.Maui.Controls.Entry m_ViewFreieEingabe;
		private CAssistentMainPage m_AssistentMainPage;
		/// <summary>
		/// Holds the initial text until the first UpdateUI, then becomes null.
		/// </summary>
		private string? m_InitaleTaetigkeit;

		public CTabHeaderCtrlItem_Leistung(
            CAssistentMainPage _AssistentMainPage
			)
            : base(_AssistentMainPage, "Leistung")
		{
			m_AssistentMainPage = _AssistentMainPage;
			m_ViewFreieEingabe = CCommon.CreateEntry("");
            m_ViewFreieEingabe.Placeholder = "hier freie Eingabe möglich";
        }
		public override string GetEmptyDataFehlertext()
		{
			return "Bitte Leistung eingeben";
		}

		public CTabHeaderCtrlItem GetTab()
		{
			return this;
		}

		public bool NeedData()
		{
			return true;
		}

		/// <summary>
		/// Blocks on the document read and adds one entry per predefined activity only on success.
		/// The read result is returned in either case.
		/// </summary>
		protected override CSuccessResult LoadDataInBK(List<CLeistungSelItem> Result)
		{
			CStammdatenZeitDoc Doc = new CStammdatenZeitDoc();
			Task<CSuccessResult> ReadTask = Doc.OnOpenDocument();
			ReadTask.Wait();
			if (CSuccessResult.Success(ReadTask.Result))
			{
				foreach (XmlElementTaetigkeitenItem XmlItem in Doc.m_DatenTaetigkeiten.GetList())
				{
					Result.Add(new CLeistungSelItem(XmlItem.m_XmlName.Value, m_LabelCurrentSelections));
				}
			}
			return ReadTask.Result;
		}

		public void InitFrom(XmlElementStdZettelItem InitalItem)
		{
			m_InitaleTaetigkeit = InitalItem.m_XmlTaetigkeit.Value;
			// For example, "Malen|Putzen" gives the two initial selections "Malen" and "Putzen".
			SetInitialeSelection(InitalItem.m_XmlTaetigkeit.Value.Split(m_MultiSelTrenner));
		}

		public override void UpdateUI()
		{
			base.UpdateUI();
			// Applied only once and then cleared. Later UpdateUI calls therefore do not overwrite
			// what the user typed.
			if (m_InitaleTaetigkeit != null)
			{
				m_ViewFreieEingabe.Text = m_InitaleTaetigkeit;
				m_InitaleTaetigkeit = null;
            }
		}

		/// <summary>
		/// Overridden with no action, so an initial value that matches no list entry needs no
		/// handling. It still reaches the entry as free text through UpdateUI.
		/// </summary>
		protected override void OnInitialSelectionFound(string strSel, bool InitialSelectionFound)
		{
		}

		protected override string? GetTextEmptyList()
		{
			return "Keine Leistungen in MF Zeit\nvordefiniert.";
		}

		/// <summary>
		/// The free-text entry is placed after whatever the base adds before the list.
		/// </summary>
		protected override void PreAddListView(CStackLayout Parent)
		{
			base.PreAddListView(Parent);
			Parent.Add(m_ViewFreieEingabe);
		}

		protected override void InitContent(CStackLayout Parent)
		{
			base.InitContent(Parent);
			// With no predefined activities, the current-selections label is hidden. Only the
			// free-text entry is left to use.
			if ((m_Data == null) || (m_Data.Count == 0))
			{
				m_LabelCurrentSelections.GetMainView().IsVisible = false;
			}
		}

		/// <summary>
		/// Always reports data present, even with nothing selected and no text entered.
		/// </summary>
		public override CDialogSuccessResult HasData()
		{
			return CDialogSuccessResult.OK(true, "");
		}

		/// <summary>
		/// Rebuilds the entry text from its '|'-separated parts. Every part matching the item text,
		/// ignoring case, is dropped, and the item is appended at the end if it is now checked. For
		/// example, with "Putzen|malen", checking "Malen" gives "Putzen" plus "Malen" joined by
		/// '|'. Unchecking it gives "Putzen". Free-text parts that are not list entries are kept.
		/// </summary>
		protected override void SetCheck(CLeistungSelItem Item, T_SelectAll Mode)
		{
			base.SetCheck(Item, Mode);

			string Text = Item.GetText();
			bool bFound = false;
			StringBuilder sbResult = new StringBuilder();
			foreach (string strItem in m_ViewFreieEingabe.Text.Split(m_MultiSelTrenner))
			{
				if (CCompare.CompareNoCase(strItem, Text) != 0)
				{
					CCommon.AppendText(sbResult, strItem, new string(m_MultiSelTrenner, 1));
				}
				else
				{
					bFound = true;
				}
			}
			if (Item.m_ListItemChecked)
			{
				CCommon.AppendText(sbResult, Text, new string(m_MultiSelTrenner, 1));
			}

			m_ViewFreieEingabe.Text = sbResult.ToString();
		}

		public string GetMultiSelText()
		{
			return m_ViewFreieEingabe.Text;
		}
	}
}
