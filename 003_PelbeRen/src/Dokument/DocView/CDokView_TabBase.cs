/*
 * Document view that shows its content as a tab header control instead of extra menu entries; the
 * customer data, notes and other-files menu hooks are emptied here. AddTabs builds the tabs
 * through overridable hooks in the order customers, notes, other files. Each AddContent call
 * rebuilds the control from scratch. It reselects the previously active tab when the tab at the
 * same index has the same type name.
 */
using PelbeRen.Dokument.Pages;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Kunden.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;

namespace PelbeRen.Dokument.DocView
{
    public abstract class CDokView_TabBase : CDokumentBaseView
    {
        /// <summary>
        /// Replaced by a new instance on each BuildTabHeaderCtrl call; read before that to find the
        /// active tab.
        /// </summary>
        protected CTabHeaderCtrl m_TabHeaderCtrl;
        private CDokumentDoc_TabBase m_DocTabBase;

        public CDokView_TabBase(CDokumentDoc_TabBase _Doc)
            : base(_Doc)
        {
            m_DocTabBase = _Doc;
        }

        /// <summary>
        /// The new tabs are fresh objects, so the old selection is matched by index and type name,
        /// not identity. Example: with old active tab index 2 of type X, the rebuilt list reselects
        /// Array[2] only if it is also of type X; otherwise it starts on the tab AddTabs returned.
        /// </summary>
        private void BuildTabHeaderCtrl()
        {
            string curTabTypName = null;
            int curTabIndex = -1;
            if (m_TabHeaderCtrl!=null)
            {
                if (m_TabHeaderCtrl.m_CurTab != null)
                {
                    curTabTypName = m_TabHeaderCtrl.m_CurTab.GetType().Name;
                    curTabIndex = m_TabHeaderCtrl.m_TabArray.IndexOf(m_TabHeaderCtrl.m_CurTab);
                }
            }

            List<CTabHeaderCtrlItem> Array = new List<CTabHeaderCtrlItem>();
            CTabHeaderCtrlItem StartTab = AddTabs(Array);
            if (!string.IsNullOrEmpty(curTabTypName) && curTabIndex >= 0 && curTabIndex < Array.Count)
            {
                var curTestTab = Array[curTabIndex];
                if (curTabTypName.CompareTo(curTestTab.GetType().Name) == 0)
                {
                    StartTab = curTestTab;
                }
            }

            m_TabHeaderCtrl = new CTabHeaderCtrl(Array, StartTab, this, T_ShowTabAs.IconAndText);
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            BuildTabHeaderCtrl();
            Parent.Add(m_TabHeaderCtrl.GetMainView());
        }

        protected override void AddMenuKundendaten()
        {
            //kundenstammdaten auslassen
        }

        protected override void AddMenuNotizen()
        {
        }

        protected override void AddMenuSonstDateien()
        {
        }

        /// <summary>
        /// Default: a single customer tab. Derived views may replace it or call it between their
        /// own tabs.
        /// </summary>
        protected virtual void AddTabs_Kunden(List<CTabHeaderCtrlItem> Array)
        {
            CTabHeaderCtrlItem_KundeBase.AddAsSingleTab(this, Array, GetKunden());
        }

        protected virtual void AddTabs_Notizen(List<CTabHeaderCtrlItem> Array)
        {
            if (m_DocTabBase.HabeNotizen())
            {
                Array.Add(new CTabHeaderCtrlItem_DokNotiz(this, m_DocTabBase.m_Daten.m_XmlNotizen));
            }
        }

        protected virtual void AddTabs_SonstDateien(List<CTabHeaderCtrlItem> Array)
        {
            if (m_DocTabBase.HabeSonstigeDateien())
            {
                Array.Add(new CTabHeaderCtrlItem_DokSonstDateien(this, m_DocTabBase.m_Daten.m_XmlSonstigeDateien.GetAsValueListString(), "Dok"));
            }
        }

        /// <summary>
        /// Adds the tab only for a non-null collection with at least one entry.
        /// </summary>
        protected virtual void AddTabs_Dokumente(List<CTabHeaderCtrlItem> Array, XmlElementAngehaengteDokumente AngehaengteDokumente)
        {
            if (AngehaengteDokumente!=null)
            {
                if (AngehaengteDokumente.GetList().Count > 0)
                {
                    Array.Add(new CTabHeaderCtrlItem_AngehaengteDokumente(this, AngehaengteDokumente));
                }
            }
        }

        /// <summary>
        /// At least one hook must add a tab, because Array[0] is returned as the default start tab.
        /// </summary>
        protected virtual CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            AddTabs_Kunden(Array);
            AddTabs_Notizen(Array);
            AddTabs_SonstDateien(Array);
            return Array[0];
        }
    }
}
