/*
 * Document page whose content is a tab header control. Derived classes fill the tab list and
 * choose the active tab in AddTabs. AddContent builds the control on first use and reloads it on
 * later calls. GetEquivalentTab finds the matching tab in another list by reference or by title.
 */
using ObbeNex.Controls;
using System;
using System.Collections.Generic;

namespace ObbeNex.DocView
{
    public abstract class CView_TabBase : CView
    {
        protected CTabHeaderCtrl m_TabHeaderCtrl;
        protected T_ShowTabAs m_ShowTab = T_ShowTabAs.Text;
        public CView_TabBase(CDocument _Doc) : base(_Doc)
        {
        }


        /// <summary>
        /// Fills the given list with the tabs and returns the one to show first.
        /// </summary>
        protected abstract CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array);

        protected virtual void BuildTabHeaderCtrl()
        {
            List<CTabHeaderCtrlItem> Array = new List<CTabHeaderCtrlItem>();
            CTabHeaderCtrlItem TabActive = AddTabs(Array);
            m_TabHeaderCtrl = new CTabHeaderCtrl(Array, TabActive, this, m_ShowTab);
        }


        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
                // The control is built only once; later content rebuilds reuse the existing
                // control and call its OnReload.
                if (m_TabHeaderCtrl == null)
                {
                        BuildTabHeaderCtrl();
                }
                else 
                { 
                        m_TabHeaderCtrl.OnReload();
                }
                Parent.Add(m_TabHeaderCtrl.GetMainView());
                m_TabHeaderCtrl.InitFocus();
        }

        protected override void SetToCurrentBkColor()
        {
            base.SetToCurrentBkColor();
            if (m_TabHeaderCtrl != null)
                m_TabHeaderCtrl.SetToCurrentBkColor();
        }

        public virtual void GotoTab(CTabHeaderCtrlItem Tab)
        {
                // m_TabHeaderCtrl must already exist, which it does after the first AddContent
                // call.
                m_TabHeaderCtrl.OnTabChanged(Tab);
        }

        /// <summary>
        /// Gibt es Tabs mit dem gleichen Titel in beiden Arrays
        /// </summary>
        public static CTabHeaderCtrlItem GetEquivalentTab(CTabHeaderCtrlItem Tab, List<CTabHeaderCtrlItem> Array)
        {
                if (Tab == null)
                        return null;

                // The first entry in list order that is the same object or has an equal title is
                // returned; string.CompareTo compares using the current culture.
                foreach(var Test in Array)
                {
                        if (Tab == Test)
                                return Test;

                        if (Tab.m_Title.CompareTo(Test.m_Title) == 0)
                                return Test;
                }
                return null;
        }
    }
}
