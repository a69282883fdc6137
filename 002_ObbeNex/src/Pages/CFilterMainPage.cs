/*
 * Dialog page that hosts one filter tab inside the tabbed OK/Cancel framework. The constructor
 * snapshots the filter's state so that Cancel after a change can restore it, and OnFilterChanged
 * marks the dialog modified. When base validation succeeds, the filter is stored as the owning
 * manager's current filter. Closing the page notifies that manager.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObbeNex.Pages
{
    public class CFilterMainPage : CTabbedDialogBaseView
    {
        private IFilterMainPage m_FilterTab;
        private CFilterVerwaltung m_FilterVerwaltung;

        public CFilterMainPage(IFilterMainPage _FilterTab, CDocument _Doc, CFilterVerwaltung _FilterVerwaltung) : base(_Doc)
        {
            // The tab gets this page as its parent and saves its state before anything can change
            // it; ResetFromSavedState on cancel depends on this snapshot.
            _FilterTab.SetNewPageParent(this);
            _FilterTab.SaveState();
            m_FilterTab = _FilterTab;
            m_FilterVerwaltung = _FilterVerwaltung;
        }

        protected override ITabbedDialogBaseTab AddTabs(IList<ITabbedDialogBaseTab> Array)
        {
            CContent Content = new CContent(m_FilterTab.GetTab());
            Array.Add(Content);
            // The single wrapper tab is also returned as the default tab.
            return Content;
        }

        public void OnFilterChanged()
        {
            m_OkCancelHelper.SetModified(true);
        }

        public override void OnCancelAfterModified()
        {
            m_FilterTab.ResetFromSavedState();
        }

        public override string GetPageSubTitle()
        {
            return "Filter";
        }

        protected override async Task<CSuccessResult> OnUpdateData()
        {
            CSuccessResult SuccessResult = await base.OnUpdateData();
            if (CSuccessResult.Success(SuccessResult))
                m_FilterVerwaltung.m_CurFilter = m_FilterTab;
            return SuccessResult;
        }

        public override Task OnPageSchliessen()
        {
            m_FilterVerwaltung.OnPageSchliessen();
            return base.OnPageSchliessen();
        }

        /// <summary>
        /// Adapter that wraps a tab header item as a dialog tab; it always needs data and always
        /// reports OK, so validation never stops on it.
        /// </summary>
        internal class CContent : ITabbedDialogBaseTab, ITabbedDialogBase
        {
            private CTabHeaderCtrlItem m_Content;

            public CContent(CTabHeaderCtrlItem _Content)
            {
                m_Content = _Content;
            }

            public CTabHeaderCtrlItem GetTab()
            {
                return m_Content;
            }

            public CDialogSuccessResult HasData()
            {
                return CDialogSuccessResult.OK(true, "");
            }

            public bool NeedData()
            {
                return true;
            }
        }
    }
}
