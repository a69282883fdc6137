/*
 * List tab of a time view that shows its items with a time-item template. Opening an item starts
 * the page the view builds for it. The search is rerun when the filter tab has reported a change,
 * and the base filter result is narrowed further by the view's MatchtZusatzfilter.
 */
using PelbeRen.ZeitmgmtBase.DataTemplates;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using static ObbeNex.Base.MFColors;
using System.Threading;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    public class CTabHeaderCtrlItem_BaseZeitliste : CTabHeaderCtrlItem_ListeMitZeitstempel<XmlElementZeitItemBase>
    {
        private CZeitBaseView m_ZeitView;
        public CTabHeaderCtrlItem_BaseZeitliste(CZeitBaseView _View, List<XmlElementZeitItemBase> _Data)
            : base(_View, _Data)
        {
            m_ZeitView = _View;
        }

        public virtual bool HabeIconAktualisieren()
        {
            return true;
        }

        protected override Microsoft.Maui.Controls.DataTemplate CreateDataTemplate()
        {
            return DataTemplate_ZeitBaseItem.Create(this);
        }

        protected override void Execute(XmlElementZeitItemBase Item)
        {
            // The view may return null, and then no page opens.
            PageBaseWithProgress Page = m_ZeitView.CreatePageShowContent_H(Item);
            if (Page != null)
            {
                m_Parent.StartNewPage(Page);
            }
        }

        public override void OnShow()
        {
            CTabHeaderCtrlItem_BaseZeitFilter Filter = m_ZeitView.GetCurFilter();
            if (Filter != null)
            {
                // The flag is cleared before searching so that the same change does not start a
                // second search the next time the tab is shown.
                if (Filter.m_FilterItems.m_bFilterChanged)
                {
                    Filter.m_FilterItems.m_bFilterChanged = false;
                    StarteSuche();
                }
            }
        }

        protected override void OnListViewItemsSourceChange(object sender, System.Collections.Generic.IList<XmlElementZeitItemBase> Data )
        {
            base.OnListViewItemsSourceChange(sender, Data);

            if (Data != null)
            {
                foreach (XmlElementZeitItemBase Item in Data)
                {
                    // After the base class has handled the change, each item in the new source
                    // gets a back reference to this view.
                    Item.m_ParentZeitBaseView = m_ZeitView;
                }
            }
        }

        protected override List<XmlElementZeitItemBase> AnwendenZusatzfilter(List<XmlElementZeitItemBase> Array, CancellationToken cancelToken)
        {
            Array = base.AnwendenZusatzfilter(Array, cancelToken);

            // A new list is built rather than filtering in place. If the base returns null, the
            // result is an empty list, not null.
            List<XmlElementZeitItemBase> Result = new List<XmlElementZeitItemBase>();
            if (Array != null)
            {
                foreach (XmlElementZeitItemBase Item in Array)
                {
                    if (m_ZeitView.MatchtZusatzfilter(Item))
                    {
                        Result.Add(Item);
                    }
                }
            }
            return Result;
        }
    }
}
