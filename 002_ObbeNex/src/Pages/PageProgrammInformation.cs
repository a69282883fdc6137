/*
 * A tabbed program-information page whose tab set can be replaced for the whole app. Callbacks
 * passed to RegisterAddTabsFct are combined into one static multicast delegate. AddTabs calls that
 * delegate in place of the default Information and Datenschutz tabs, then hands back the first tab
 * in the list.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using PlattformSpecific;
using PlattformSpecific.NotificationImpl;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.HTMLDateien;

namespace ObbeNex.Pages
{
    public class PageProgrammInformation : CBaseTabbedView
    {
        internal PageBaseWithProgress m_Parent;
        public delegate void T_AddTabsFct(PageProgrammInformation Parent, List<CTabHeaderCtrlItem> Tabs);

        public PageProgrammInformation(PageBaseWithProgress _Parent)
        {
            m_Parent = _Parent;
        }

        public void AddTabMain(List<CTabHeaderCtrlItem> Tabs)
        {
            Tabs.Add(new PageProgrammInformationTabMain(this));
            Tabs.Add(new PageProgrammInformationTab_Datenschutz(this));
        }

        static T_AddTabsFct m_AddTabsFct;

        public static void RegisterAddTabsFct(T_AddTabsFct Fct)
        {
            // += chains the delegates, so each registration adds to the earlier ones instead of
            // replacing them, and every one of them runs on each AddTabs call in the order
            // registered.
            m_AddTabsFct += Fct;
        }

        public static bool HasRegisteredAddTabsFct()
        {
            return m_AddTabsFct != null;
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Tabs)
        {
            if (m_AddTabsFct != null)
                m_AddTabsFct(this, Tabs);
            else
                AddTabMain(Tabs);
            // The registered functions must add at least one tab, because Tabs[0] on an empty list
            // throws.
            return Tabs[0];
        }
    }
}
