/*
 * Builds the tabs that list time-sheet entries not yet synchronised with the server.
 * UpdateDataArray walks two lists of the view's document, the directly stored entries and the
 * pending server updates. It filters each through the subclass's IsItemVisible and wraps the
 * entries that pass in CNotSyncItemStdZettel together with a display text. Each wrapper holds
 * whichever of the two sources its constructor received and calls back into its parent tab for the
 * delete and show commands. The Fehler tab lists only pending server updates, and the Ausstehend
 * tab lists only direct entries not marked as coming from the server.
 */
using System.Text;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
	public class CNotSyncItemStdZettel : CNotSyncInfoBase
	{
		public XmlElementStdZettelUpdateAtServerItem? m_UpdateAtServerItem;
		public XmlElementStdZettelItem? m_DirectData;

		private CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base m_ParentTab;

		public CNotSyncItemStdZettel(string _NotSyncText, XmlElementStdZettelUpdateAtServerItem _UpdateAtServerItem, CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base _ParentTab) : base(_NotSyncText)
		{
			m_UpdateAtServerItem = _UpdateAtServerItem;
			m_ParentTab = _ParentTab;
		}

		public CNotSyncItemStdZettel(string _NotSyncText, XmlElementStdZettelItem _DirectData, CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base _ParentTab) : base(_NotSyncText)
		{
			m_DirectData = _DirectData;
			m_ParentTab = _ParentTab;
		}

		/// <summary>
		/// A delete command exists only for wrapped server updates; for direct entries this returns
		/// null instead of a command.
		/// </summary>
		public override ICommand? GetLoeschenAction()
		{
			if (!m_ParentTab.CanExecuteLoeschen(this))
			{
				return null;
			}
			return new Command(() => { m_ParentTab.ExecuteLoeschen(this); });
		}
		public ICommand GetAnzeigenItem(string Tile, XmlElementStdZettelItem Data)
		{
			return new Command(() => { m_ParentTab.ExecuteAnzeigenItem(Tile, Data); });
		}

		/// <summary>
		/// A direct entry is shown as itself, while a server update shows its new data only when
		/// m_XmlHasNewData is set.
		/// </summary>
		public override ICommand? GetAnzeigenNewItem()
		{
			if (m_DirectData != null)
			{
				return GetAnzeigenItem("neuer Eintrag", m_DirectData);
			}
			else if (m_UpdateAtServerItem != null)
			{
				if (!m_UpdateAtServerItem.m_XmlHasNewData.Value)
				{
					return null;
				}
				return GetAnzeigenItem("neuer Eintrag", m_UpdateAtServerItem.m_XmlNewData);
			}
			return null;
		}
		/// <summary>
		/// Direct entries have no previous version, so only server updates with m_XmlHasOldData set
		/// offer an old entry.
		/// </summary>
		public override ICommand? GetAnzeigenOldItem()
		{
			if (m_DirectData != null)
			{
				return null;
			}
			else if (m_UpdateAtServerItem != null)
			{
				if (!m_UpdateAtServerItem.m_XmlHasOldData.Value)
				{
					return null;
				}
				return GetAnzeigenItem("alter Eintrag", m_UpdateAtServerItem.m_XmlOldData);
			}
			return null;
		}

	}
	public abstract class CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base : CTabHeaderCtrlItem_NotSyncBase<CNotSyncItemStdZettel>
	{
		CStdZettelView m_StdZettelView;
		public CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base(PageBaseWithProgress _ParentContentPage, string _Title, CStdZettelView _StdZettelView) : base(_ParentContentPage, _Title)
		{
			m_StdZettelView = _StdZettelView;
		}

		/// <summary>
		/// The text is the time-and-duration line, one space, then the site line.
		/// </summary>
		static private string GetItemText(XmlElementStdZettelItem Item)
		{
			StringBuilder b = new StringBuilder();
			b.Append(Item.m_TextZeile_ZeitUndDauer);
			b.Append(" ");
			b.Append(Item.m_TextZeile_Baustelle);
			return b.ToString();
		}

		protected abstract bool IsItemVisible(XmlElementStdZettelUpdateAtServerItem Item);
		protected abstract bool IsItemVisible(XmlElementStdZettelItem Item);

		protected override void UpdateDataArray()
		{
			// Noch nicht sync, da neuer Eintrag (noch ohne ServerId?)
			foreach (var XMLItem in m_StdZettelView.m_StdZettelDoc.m_Data.GetList())
			{
				if (IsItemVisible(XMLItem))
				{
					m_Data.Add(new CNotSyncItemStdZettel(GetItemText(XMLItem), XMLItem, this));
				}
			}

			foreach (var XMLItem in m_StdZettelView.m_StdZettelDoc.m_DataUpdateAtServer.GetList())
			{
				if (IsItemVisible(XMLItem))
				{
					StringBuilder resultAenderung = new StringBuilder();
					// Only updates carrying both old and new data are listed, so a visible update
					// with only one side is skipped. With texts A and B this gives "Änderung am
					// Server von A auf B"; if CCompare reports them equal it gives "Änderung am
					// Server A". Any server error text is added on a new line.
					if (XMLItem.m_XmlHasOldData.Value && XMLItem.m_XmlHasNewData.Value)
					{
						resultAenderung.Append("Änderung am Server ");
						string SOld = GetItemText(XMLItem.m_XmlOldData);
						string SNew = GetItemText(XMLItem.m_XmlNewData);
						if (CCompare.Compare(SOld,SNew) != 0)
						{
							resultAenderung.Append("von ");
							resultAenderung.Append(SOld);
							resultAenderung.Append(" auf ");
							resultAenderung.Append(SNew);
						}
						else
						{
							resultAenderung.Append(SOld);
						}
						if (!string.IsNullOrEmpty(XMLItem.m_XmlFehlermeldungSyncServer.Value))
						{
							resultAenderung.Append("\n");
							resultAenderung.Append(XMLItem.m_XmlFehlermeldungSyncServer.Value);
						}
						m_Data.Add(new CNotSyncItemStdZettel(resultAenderung.ToString(), XMLItem, this));
					}
				}
			}
		}
		public bool CanExecuteLoeschen(CNotSyncItemStdZettel Item)
		{
			return (Item.m_UpdateAtServerItem != null);
		}

		/// <summary>
		/// The user must confirm first, and answering Nein leaves the data untouched. After the
		/// update is deleted in the view, UpdateContent rebuilds the list. Direct entries cannot be
		/// deleted here, so the user only gets a hint pointing to the main list.
		/// </summary>
		public async void ExecuteLoeschen(CNotSyncItemStdZettel Item)
		{
			if (CanExecuteLoeschen(Item))
			{
				bool bAnswer = await m_StdZettelView.DisplayAlert("Achtung", "Wirklich den Eintrag löschen?", "Ja", "Nein");
				if (!bAnswer)
				{
					return;
				}
				await m_StdZettelView.OnLoeschen_DataUpdateAtServer(Item.m_UpdateAtServerItem);
				UpdateContent();
			}
			else
			{
				await m_StdZettelView.DisplayAlert("Hinweis", "Anzeigen/Löschen dieser Einträge in der Hauptliste", "Ok");
			}
		}
		/// <summary>
		/// Opens a read-only page whose subtitle is the given title.
		/// </summary>
		public async void ExecuteAnzeigenItem(string Tile, XmlElementStdZettelItem Data)
		{
			await m_ParentContentPage.StartNewPage(new PageStdZettelContent_ShowOnly(Tile, Data));
		}


	}
	public class CTabHeaderCtrlItem_StdZettelNotSyncOverview_Fehler : CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base
	{
		public CTabHeaderCtrlItem_StdZettelNotSyncOverview_Fehler(PageBaseWithProgress _ParentContentPage, CStdZettelView _StdZettelView) : base(_ParentContentPage, "Fehler", _StdZettelView)
		{
		}
		protected override string GetHinweisText()
		{
			return Hinweis_NotSyncFehler;
		}

		/// <summary>
		/// The Fehler tab takes every pending server update and no direct entries.
		/// </summary>
		protected override bool IsItemVisible(XmlElementStdZettelUpdateAtServerItem Item)
		{
			return true;
		}

		protected override bool IsItemVisible(XmlElementStdZettelItem Item)
		{
			return false;
		}
	}
	public class CTabHeaderCtrlItem_StdZettelNotSyncOverview_Normal : CTabHeaderCtrlItem_StdZettelNotSyncOverview_Base
	{
		public CTabHeaderCtrlItem_StdZettelNotSyncOverview_Normal(PageBaseWithProgress _ParentContentPage, CStdZettelView _StdZettelView) : base(_ParentContentPage, "Ausstehend", _StdZettelView)
		{
		}
		protected override string GetHinweisText()
		{
			return Hinweis_NotSyncNormalOhneLoeschen;
		}
		protected override bool IsItemVisible(XmlElementStdZettelUpdateAtServerItem Item)
		{
			return false;
		}

		/// <summary>
		/// The Ausstehend tab takes only local entries whose m_XmlIstItemVomServer flag is not set.
		/// </summary>
		protected override bool IsItemVisible(XmlElementStdZettelItem Item)
		{
			if (Item.m_XmlIstItemVomServer.Value)
			{
				return false;
			}
			return true;
		}


	}

}
