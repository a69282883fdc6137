/*
 * Provides the single-choice construction-site tab. In the background it reads the site document
 * once and builds two cached lists from the same entry objects: every site, and only the sites
 * flagged imBau. Users with the all-sites access right get a two-way toggle above the list. The
 * toggle swaps the shown list from these caches without reading the document again. The tab hides
 * itself when the linked hours-type tab says no site is needed.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.Pages;
using System.Collections.Generic;
using System.IO;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using Microsoft.Maui.Controls;
using WebServerBase.Zugriffsrechte;
using PelbeRen.ZeitmgmtBase.Base;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
    public class CTabHeaderCtrlItem_Baustelle
        : CTabHeaderCtrlItem_ListViewForSelection<CBaustelleSelItem>,
        ITabbedDialogBaseTab
    {
        /// <summary>
        /// Both lists hold the same CBaustelleSelItem objects, so an entry shown in either view is
        /// one object.
        /// </summary>
        private List<CBaustelleSelItem> ListeImBau = new List<CBaustelleSelItem>();
        private List<CBaustelleSelItem> ListeGesamt = new List<CBaustelleSelItem>();
        private CTabHeaderCtrlItem_Stundenart? m_TabStundenart;
        /// <summary>
        /// Defaults to false, which matches the "nur aktiv" button being preselected in
        /// PreAddListView.
        /// </summary>
        bool m_bAllesAnzeigen;


        public CTabHeaderCtrlItem_Baustelle(
            PageBaseWithProgress _Parent,
            CTabHeaderCtrlItem_Stundenart? _TabStundenart
            )
            : base(_Parent, "Baustelle")
        {
            // Single selection is what lets GetSelText expect exactly one entry.
            m_bModeMultiSelection = false;
            m_TabStundenart = _TabStundenart;
        }

        public void InitFrom(XmlElementStdZettelItem InitalItem)
        {
            if (!string.IsNullOrEmpty(InitalItem.m_XmlBaustellenName.Value))
            {
                SetInitialeSelection(new string[] { InitalItem.m_XmlBaustellenName.Value });
            }
        }
        public override string GetEmptyDataFehlertext()
        {
            return "Bitte Baustelle wählen";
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
        /// Blocks on the document read. Only on success are both caches filled and the active view
        /// copied into Result. The read result is returned either way, so on failure the caller
        /// gets the error and Result stays empty.
        /// </summary>
        protected override CSuccessResult LoadDataInBK(List<CBaustelleSelItem> Result)
        {
            CBaustellenDoc Doc = new CBaustellenDoc();
            Task<CSuccessResult> ReadTask = Doc.OnOpenDocument();
            ReadTask.Wait();
            if (CSuccessResult.Success(ReadTask.Result))
            {
                foreach (XmlElementBaustellenItem Item in Doc.m_Daten.GetList())
                {
                    CBaustelleSelItem SelItem = new CBaustelleSelItem(Item, m_LabelCurrentSelections);
                    ListeGesamt.Add(SelItem);
                    if (Item.imBau)
                    {
                        ListeImBau.Add(SelItem);
                    }
                }
                // The full list needs both the toggle and the access right. Without the right, the
                // active-only list is used even if m_bAllesAnzeigen is set.
                Result.AddRange(m_bAllesAnzeigen && m_HabeAlleBaustellenZugriff ? ListeGesamt : ListeImBau);
            }
            return ReadTask.Result;
        }

		/// <summary>
		/// Returns null for zero selected entries, or for any count other than one.
		/// </summary>
		public string? GetSelText()
		{
			List<CBaustelleSelItem> sels = GetSelectedItems();
			if (sels.Count != 1)
                return null;
            return sels[0].m_Item.m_XmlName.Value;
		}

		/// <summary>
		/// With no hours-type tab linked, the site tab is always shown.
		/// </summary>
		public override bool IsVisible()
		{
            if (m_TabStundenart == null)
                return true;

			return m_TabStundenart.BraucheBaustelle();
		}

		/// <summary>
		/// Read from the current access rights on every call rather than cached.
		/// </summary>
		private bool m_HabeAlleBaustellenZugriff
        {
            get
            {
				return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeAlleBaustellenZugriff;
			}
        }

        /// <summary>
        /// The toggle is added before calling the base, so it appears above the list. Users without
        /// the access right see only the list.
        /// </summary>
        protected override void PreAddListView(CStackLayout Parent)
        {
            if (m_HabeAlleBaustellenZugriff)
            {
                CSimpleTabHeaderCtrlItem buttonUeblich = new CSimpleTabHeaderCtrlItem("nur aktiv", delegate ()
                {
                    SetAnzeige(false);
                });
                CSimpleTabHeaderCtrlItem buttonAlle = new CSimpleTabHeaderCtrlItem("alles", delegate ()
                {
                    SetAnzeige(true);
                });

                CSimpleTabHeaderCtrl radio = new CSimpleTabHeaderCtrl(
                    new List<CSimpleTabHeaderCtrlItem> {
                            buttonUeblich,
                            buttonAlle
                    },
                    buttonUeblich,
                    m_Parent,
                    T_ShowTabAs.Tabs);

                Parent.Add(radio.GetMainView());
            }

            base.PreAddListView(Parent);
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. Otherwise everything is deselected first, so
        /// entries that are about to be hidden do not stay selected. Then m_Data is refilled from
        /// the cached lists and the view is reloaded.
        /// </summary>
        private void SetAnzeige(bool bAlles)
        {
            if (m_bAllesAnzeigen != bAlles)
            {
                OnSelectAll(T_SelectAll.DeselectAll);
                m_bAllesAnzeigen = bAlles;
                m_Data.Clear();
                m_Data.AddRange(m_bAllesAnzeigen && m_HabeAlleBaustellenZugriff ? ListeGesamt : ListeImBau);
                OnReload();
            }
        }
        private void On_AllesAnzeigen_CheckedChanged(object? sender, bool e)
        {
            SetAnzeige(e);
        }

        protected override DataTemplate CreateDataTemplate()
        {
            base.CreateDataTemplate();
            // The left column binds the item text at star width. The right column binds the
            // cost-centre property at auto width.
            return DataTemplate_LText_RText_MitCheckBox.Create("m_ListItemText", GridLength.Star,
                "m_strItemKstStelle", GridLength.Auto);
        }
    }
}
