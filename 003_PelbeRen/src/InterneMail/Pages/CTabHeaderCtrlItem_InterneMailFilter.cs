/*
 * Filter tab for the internal mail list. The constructor registers five filter views (text,
 * person, time, sent/received, read status) in the shared CFilterItemGrid. That grid then supplies
 * the tab's view, background loading, UI updates and saved state. MatchtZusatzfilter tests one
 * mail against all five. m_bFilterChanged on the grid is cleared when this tab is shown, and the
 * mail list tab checks it on its OnShow to decide whether to search again.
 */
using PelbeRen.InterneMail.Base;
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.InterneMail.Pages
{
    public class CTabHeaderCtrlItem_InterneMailFilter : CTabHeaderCtrlItem, IFilterMainPage
    {
        CFilterItemView_StringInput m_FilterText;
        CFilterItemView_Zeit m_FilterZeit;
        CFilterItemView_Person m_FilterPerson;
        CFilterItemView_GesendetEmpfangen m_Filter_GesendetEmpfangen;
        CFilterItemView_GelesenStatus m_Filter_GelesenStatus;
        private CInterneMailView m_InterneMailView;
        private List<XmlElementInterneMailItem> m_Data;

        /// <summary>
        /// Public so the mail list tab can read and reset m_bFilterChanged.
        /// </summary>
        public CFilterItemGrid m_FilterItems = new CFilterItemGrid();

        public CTabHeaderCtrlItem_InterneMailFilter(CInterneMailView _InterneMailView, List<XmlElementInterneMailItem> _Data)
            : base("Filter", "Filter.png")
        {
            this.m_InterneMailView = _InterneMailView;
            m_Data = _Data;

            AddFilter(m_FilterText = new CFilterItemView_StringInput(m_InterneMailView, "Text"));
            AddFilter(m_FilterPerson = new CFilterItemView_Person(_InterneMailView));
            AddFilter(m_FilterZeit = new CFilterItemView_Zeit(m_InterneMailView));
            AddFilter(m_Filter_GesendetEmpfangen = new CFilterItemView_GesendetEmpfangen(_InterneMailView));
            AddFilter(m_Filter_GelesenStatus = new CFilterItemView_GelesenStatus(_InterneMailView));
        }

        public void AddFilter(CFilterItemView Filter)
        {
            // Each filter view adds its own entries to the grid's filter array.
            Filter.AddFilter(m_FilterItems.m_FilterArray);
        }

        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();

            m_Content = m_FilterItems.GetMainView();
        }

        /// <summary>
        /// Both background hooks below delegate here, so first entry and re-entry follow the same
        /// answer from the grid.
        /// </summary>
        public bool NeedsDataProcessingInBackgroundMain()
        {
            return m_FilterItems.NeedsDataProcessingInBackgroundMain();
        }

        public override bool NeedsDataProcessingInBackground()
        {
            return NeedsDataProcessingInBackgroundMain();
        }

        public override bool NeedsDataProcessingInBackground_ReEnterTab()
        {
            return NeedsDataProcessingInBackgroundMain();
        }

        public override void InitDataBk()
        {
            m_FilterItems.InitDataBk();
        }

        public override void UpdateUI()
        {
            m_FilterItems.UpdateUI();
        }

        public override void OnShow()
        {
            base.OnShow();
            // Clearing on show means only changes made after opening the filter tab count as new.
            m_FilterItems.m_bFilterChanged = false;
        }

        /// <summary>
        /// The checks run in order: time, person, text, sent/received, read status. The first one
        /// that fails rejects the mail. The text filter applies only when text was entered.
        /// </summary>
        public bool MatchtZusatzfilter(XmlElementInterneMailItem Item)
        {
            if (!m_FilterZeit.Enthaelt(Item.m_Zeitstempel_Datum))
                return false;

            if (!m_FilterPerson.Enthaelt(Item))
                return false;

            if (!string.IsNullOrEmpty(m_FilterText.Text))
                if (!Item.Match(m_FilterText.Text))
                    return false;

            if (!m_Filter_GesendetEmpfangen.Enthaelt(Item))
                return false;

            if (!m_Filter_GelesenStatus.Enthaelt(Item))
                return false;

            return true;
        }

        public void SetNewPageParent(PageBaseWithProgress Page)
        {
            m_FilterItems.SetNewPageParent(Page);
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public void SaveState()
        {
            m_FilterItems.SaveState();
        }

        public void ResetFromSavedState()
        {
            m_FilterItems.ResetFromSavedState();
        }
    }
}
