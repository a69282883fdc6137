/*
 * Settings dialog for data updates that groups setting frames into tabs by category.
 * LadeDaten_CanBlock asks the network configuration for its frames and puts each into the tab
 * whose title equals its category, creating tabs in order of first appearance. AddTabs hands those
 * tabs to the dialog, and OnUpdateData, after the base update succeeds, refreshes background jobs
 * and saves the network configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using PelbeRen.Base;

using FenveLio.SpecialFeatures;

using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Pages
{
    #region PageDatenaktualisierungConfig

    public class PageDatenaktualisierungConfig : CTabbedDialogBaseView
    {
        private List<CTabHeaderCtrlItem_Datenaktualisierung> m_TabArray = new List<CTabHeaderCtrlItem_Datenaktualisierung>();

        public PageDatenaktualisierungConfig() : base(null)
        {
        }

        /// <summary>
        /// Linear search by exact, case-sensitive title match; returns null when no tab has that
        /// title.
        /// </summary>
        private CTabHeaderCtrlItem_Datenaktualisierung FindTab(List<CTabHeaderCtrlItem_Datenaktualisierung> Array, string Kategorie)
        {
            foreach (CTabHeaderCtrlItem_Datenaktualisierung Tab in Array)
            {
                if (Tab.m_Title.Equals(Kategorie)) return Tab;
            }
            return null;
        }

        protected override void LadeDaten_CanBlock()
        {
            List<CDatenaktualisierungConfig_FrameContent> FrameContentList = new List<CDatenaktualisierungConfig_FrameContent>();
            CDatenaktualisierungNetworkConfig.Current.GetFrameContentList(this, m_OkCancelHelper, FrameContentList);
            foreach (CDatenaktualisierungConfig_FrameContent fc in FrameContentList)
            {
                // Categories A, B, A in that order produce two tabs: A with two frames and B with
                // one.
                CTabHeaderCtrlItem_Datenaktualisierung Tab = FindTab(m_TabArray, fc.m_Kategorie);
                if (Tab == null)
                {
                    Tab = new CTabHeaderCtrlItem_Datenaktualisierung(this, m_OkCancelHelper, fc.m_Kategorie);
                    m_TabArray.Add(Tab);
                }
                Tab.m_FrameContentArray.Add(fc.m_FrameContent);
            }
        }

        protected override ITabbedDialogBaseTab AddTabs(IList<ITabbedDialogBaseTab> Array)
        {
            foreach (CTabHeaderCtrlItem_Datenaktualisierung Tab in m_TabArray)
            {
                Array.Add(Tab);
            }
            // The first entry of the list is returned as the initial tab, so the list must hold at
            // least one tab by now.
            return Array[0];
        }

        protected override async Task<CSuccessResult> OnUpdateData()
        {
            CSuccessResult Erg = await base.OnUpdateData();
            // A failed base update returns early, so background jobs are not refreshed and nothing
            // is saved.
            if (!CSuccessResult.Success(Erg)) return Erg;

            CSpecialFeaturesBase.UpdateBackgroundJobs();

            await CDatenaktualisierungNetworkConfig.Current.SaveAsync();
            return CSuccessResult.OK();
        }
    }

    #endregion
}
