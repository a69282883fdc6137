/*
 * Builds the filter tab of a time view and decides whether a time item passes all of its filters.
 * The constructor asks the view whether a site filter is available. If it is not, the tab shows
 * only a label with the fixed site name, and both site filter fields stay null. Each filter view
 * is handed to the shared CFilterItemGrid, which supplies the tab's content, background loading,
 * UI refresh and saved state. MatchtZusatzfilter combines the stored filters with AND.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    public class CTabHeaderCtrlItem_BaseZeitFilter : CTabHeaderCtrlItem_BaseZeitInfo, IFilterMainPage
    {
        private CZeitBaseView m_ZeitBaseView;
        /// <summary>
        /// The list tab reads and clears this grid's m_bFilterChanged flag, so the field is used
        /// from outside this class.
        /// </summary>
        public CFilterItemGrid m_FilterItems = new CFilterItemGrid();
        private CFilterItemView_Zeit m_FilterZeit;
        private CFilterItemView_Stundenart m_FilterStundenart;
        private CFilterItemView_Baustelle m_FilterBaustellenAktiv;
        private CFilterItemView_Mitarbeiter m_FilterMitarbeiterAktiv;
        private CFilterItemView_Baustelle m_FilterBaustellenInaktiv;
        private CFilterItemView_Mitarbeiter m_FilterMitarbeiterInaktiv;

        public CTabHeaderCtrlItem_BaseZeitFilter(CZeitBaseView _ZeitBaseView)
            : base(_ZeitBaseView, "Filter", "Filter.png")
        {
            m_ZeitBaseView = _ZeitBaseView;

            string FesterBstName;
            // FesterBstName is only used when no site filter is available.
            bool bBaustellenFilterVerfügbar = m_ZeitBaseView.HabeBaustellenFilter(out FesterBstName);

            // The fixed-site label is added first and is kept in no field, so it takes no part in
            // MatchtZusatzfilter.
            if (!bBaustellenFilterVerfügbar)
            {
                AddFilter(new CFilterItemView_NurfesteBaustelle(m_ZeitBaseView, FesterBstName));
            }
            // The order of the AddFilter calls sets the display order: time, active sites, active
            // employees, hour type, inactive sites, inactive employees.
            AddFilter(m_FilterZeit = new CFilterItemView_Zeit(m_ZeitBaseView));

            if (bBaustellenFilterVerfügbar)
            {
                AddFilter(m_FilterBaustellenAktiv = new CFilterItemView_Baustelle(m_ZeitBaseView, true));
            }
            AddFilter(m_FilterMitarbeiterAktiv = new CFilterItemView_Mitarbeiter(m_ZeitBaseView, true));
            AddFilter(m_FilterStundenart = new CFilterItemView_Stundenart(m_ZeitBaseView));
            if (bBaustellenFilterVerfügbar)
            {
                AddFilter(m_FilterBaustellenInaktiv = new CFilterItemView_Baustelle(m_ZeitBaseView, false));
            }
            AddFilter(m_FilterMitarbeiterInaktiv = new CFilterItemView_Mitarbeiter(m_ZeitBaseView, false));
        }

        public void AddFilter(CFilterItemView Filter)
        {
            // Passes the grid's filter array to the item's own AddFilter rather than adding the
            // item here.
            Filter.AddFilter(m_FilterItems.m_FilterArray);
        }

        protected override View CreateMainContent()
        {
            return m_FilterItems.GetMainView();
        }

        public override bool NeedsDataProcessingInBackgroundMain()
        {
            return m_FilterItems.NeedsDataProcessingInBackgroundMain();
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
            // Because the flag is cleared each time this tab is shown, only changes made during
            // the current visit make the list tab restart its search.
            m_FilterItems.m_bFilterChanged = false;
        }

        /// <summary>
        /// Returns false at the first filter that rejects the item and true when every present
        /// filter accepts it. The site filters are null and skipped when the view has no site
        /// filter. For example, an item outside the chosen dates is rejected before its hour type
        /// is checked.
        /// </summary>
        public bool MatchtZusatzfilter(XmlElementZeitItemBase Item)
        {
            if (m_FilterZeit != null)
            {
                if (!m_FilterZeit.Enthaelt(Item.GetDatum())) { return false; }
            }

            if (m_FilterStundenart != null)
            {
                if (!m_FilterStundenart.Enthaelt(Item.m_XmlStundenart.Value, Item.m_XmlIstNeuZWG.Value)) { return false; }
            }
            if (m_FilterBaustellenAktiv != null)
            {
                if (!m_FilterBaustellenAktiv.Enthaelt(Item)) { return false; }
            }
            if (m_FilterMitarbeiterAktiv != null)
            {
                if (!m_FilterMitarbeiterAktiv.Enthaelt(Item)) { return false; }
            }
            if (m_FilterBaustellenInaktiv != null)
            {
                if (!m_FilterBaustellenInaktiv.Enthaelt(Item)) { return false; }
            }
            if (m_FilterMitarbeiterInaktiv != null)
            {
                if (!m_FilterMitarbeiterInaktiv.Enthaelt(Item)) { return false; }
            }
            return true;
        }

        public void SetNewPageParent(PageBaseWithProgress Page)
        {
            m_FilterItems.SetNewPageParent(Page);
        }

        public ObbeNex.Controls.CTabHeaderCtrlItem GetTab()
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
