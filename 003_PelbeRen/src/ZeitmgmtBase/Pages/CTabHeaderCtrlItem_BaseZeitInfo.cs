/*
 * Abstract base for the tabs of a time view. The subclass's CreateMainContent builds the tab
 * content once, on first entry, and re-entering the tab only refreshes the UI. One overridable
 * method, which defaults to true, decides whether background processing is needed on both first
 * and repeated entry. The list and the full item array come from the parent view.
 */
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;
using System.Collections.Generic;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    public abstract class CTabHeaderCtrlItem_BaseZeitInfo : CTabHeaderCtrlItem
    {
        protected CZeitBaseView m_Parent;

        public CTabHeaderCtrlItem_BaseZeitInfo(CZeitBaseView _Parent, string _Title, string _IconID)
            : base(_Title, _IconID)
        {
            m_Parent = _Parent;
        }

        protected abstract View CreateMainContent();

        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();
            m_Content = CreateMainContent();
        }

        public virtual bool NeedsDataProcessingInBackgroundMain()
        {
            return true;
        }
 
        public override bool NeedsDataProcessingInBackground_ReEnterTab() 
        { 
            return NeedsDataProcessingInBackgroundMain();
        }

        public override bool NeedsDataProcessingInBackground()
        {
            return NeedsDataProcessingInBackgroundMain();
        }

        public override void OnReEnter()
        {
            UpdateUI();
        }

        public MFListViewMitSuche<XmlElementZeitItemBase> GetListView()
        {
            return m_Parent.GetListView();
        }

        protected System.Collections.Generic.IList<XmlElementZeitItemBase> GetGesamtArray()
        {
            // Returns the list's m_GesamtArray itself, which the overview tab walks to collect its
            // figures.
            return GetListView().m_GesamtArray;
        }

        private void GotoTabDaten()
        {
            m_Parent.GotoTabDaten();
        }
    }
}
