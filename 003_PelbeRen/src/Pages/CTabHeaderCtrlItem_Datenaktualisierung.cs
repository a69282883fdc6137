/*
 * A tab of the data-update settings dialog whose frame contents are supplied from outside through
 * m_FrameContentArray. HasData checks each content entry that implements ITabbedDialogBase and
 * returns the first result that is not a success, or OK if none fails; NeedData always reports
 * true.
 */
using System.Collections.Generic;

using PelbeRen.Base;

using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Pages
{
    #region CTabHeaderCtrlItem_Datenaktualisierung

    internal class CTabHeaderCtrlItem_Datenaktualisierung : CTabHeaderCtrlItem_FrameContentList, ITabbedDialogBaseTab, ITabbedDialogBase
    {
        private PageOkCancelHelper m_OkCancelHelper;
        /// <summary>
        /// Filled by the owning page before the tab is built; GetFrameContentList copies it in
        /// order every time the contents are built.
        /// </summary>
        public List<CFrameContent> m_FrameContentArray = new List<CFrameContent>();

        public CTabHeaderCtrlItem_Datenaktualisierung(PageBaseWithProgress _ParentContentPage, PageOkCancelHelper _OkCancelHelper, string _Title) : base(_ParentContentPage, _Title, null)
        {
            m_OkCancelHelper = _OkCancelHelper;
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public CDialogSuccessResult HasData()
        {
            foreach (var item in m_ContentList)
            {
                if (item is ITabbedDialogBase Tab)
                {
                    CDialogSuccessResult Result = Tab.HasData();
                    if (!CDialogSuccessResult.Success(Result)) return Result;
                }
            }
            return CDialogSuccessResult.OK(true, "");
        }

        public bool NeedData()
        {
            return true;
        }

        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            content.AddRange(m_FrameContentArray);
        }
    }

    #endregion
}
