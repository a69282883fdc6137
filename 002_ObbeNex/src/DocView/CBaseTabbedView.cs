using Microsoft.Maui.Controls;
using PlattformSpecific.NotificationImpl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ObbeNex.DocView
{
    /// <summary>
    /// A page whose content is a tab header control. Subclasses fill the tab list in AddTabs and
    /// return the tab selected by default. AddContent rebuilds the control every time content is
    /// built. If the previous control had a selected tab whose position still exists in the new
    /// list, that position stays selected.
    /// </summary>
    public abstract class CBaseTabbedView : CBaseView
    {
        //===============================================================================
        protected abstract Controls.CTabHeaderCtrlItem AddTabs(List<Controls.CTabHeaderCtrlItem> Array);

        //===============================================================================
        void BuildTabHeaderCtrl()
        {
            // Example: the old selection was at index 2; a new list of 3 tabs selects Tabs[2],
            // while a new list of 2 tabs keeps AddTabs' default.
            int iCurIndex = -1;
            if (m_TabHeaderCtrl != null && m_TabHeaderCtrl.m_TabArray != null && m_TabHeaderCtrl.m_CurTab != null)
            {
                iCurIndex = m_TabHeaderCtrl.m_TabArray.IndexOf(m_TabHeaderCtrl.m_CurTab);
            }

            var Tabs = new List<Controls.CTabHeaderCtrlItem>();
            var CurTab = AddTabs(Tabs);

            if (iCurIndex >= 0 && iCurIndex < Tabs.Count)
            {
                CurTab = Tabs[iCurIndex];
            }

            // Replaces the previous control, whose tab list was read above before this assignment.
            m_TabHeaderCtrl = new Controls.CTabHeaderCtrl(Tabs, CurTab, this, Controls.T_ShowTabAs.Text);
        }

        //===============================================================================
        protected override void AddContent(bool bIsHoriz, Controls.CStackLayout Parent)
        {
            BuildTabHeaderCtrl();
            Parent.Add(m_TabHeaderCtrl.GetMainView());
        }

        protected Controls.CTabHeaderCtrl m_TabHeaderCtrl;
    }
}
