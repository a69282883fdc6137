/*
 * Lists internal mails with timestamps and opens a PageInterneMailContent for the tapped item.
 * AnwendenZusatzfilter narrows the base result in two steps: first to mails of the view's chat
 * document, when one is set, and then through the filter tab's MatchtZusatzfilter. OnShow reruns
 * the search only when the filter tab reports a change.
 */
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace PelbeRen.InterneMail.Pages
{
    public class CTabHeaderCtrlItem_InterneMail : CTabHeaderCtrlItem_ListeMitZeitstempel<XmlElementInterneMailItem>
    {
        private CInterneMailView m_InterneMailView;

        public CTabHeaderCtrlItem_InterneMail(CInterneMailView _InterneMailView, List<XmlElementInterneMailItem> _Data)
            : base(_InterneMailView, _Data)
        {
            this.m_InterneMailView = _InterneMailView;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return DataTemplates.DataTemplate_InterneMail.Create(m_InterneMailView);
        }

        protected override void Execute(XmlElementInterneMailItem Item)
        {
            m_Parent.StartNewPage(new PageInterneMailContent(m_InterneMailView, Item));
        }

        protected override MFListViewMitSuche<XmlElementInterneMailItem> CreateListViewMitSuche()
        {
            var ctrl = base.CreateListViewMitSuche();
            // Plain rows without alternating colours, and no search box of its own, since
            // searching comes from the filter tab.
            ctrl.bShowAlternatingItemBKColor = false;
            ctrl.m_bBenoetigeSuchenContainer = false;

            return ctrl;
        }

        public override void OnShow()
        {
            CTabHeaderCtrlItem_InterneMailFilter filter = m_InterneMailView.GetCurFilter();
            if (filter != null && filter.m_FilterItems.m_bFilterChanged)
            {
                // The flag is cleared before searching, so showing the list again without new
                // filter changes does not search again.
                filter.m_FilterItems.m_bFilterChanged = false;
                base.StarteSuche();
            }
        }

        protected override List<XmlElementInterneMailItem> AnwendenZusatzfilter(List<XmlElementInterneMailItem> Array, CancellationToken cancelToken)
        {
            Array = base.AnwendenZusatzfilter(Array, cancelToken);
            // A null from the base filter is passed on without applying the extra filters.
            if (Array == null)
                return null;

            // With a chat document set, only mails that match that document stay in the list.
            if (!string.IsNullOrEmpty(m_InterneMailView.m_ChatDocName))
            {
                List<XmlElementInterneMailItem> Result = new List<XmlElementInterneMailItem>();
                foreach (XmlElementInterneMailItem r in Array)
                    if (r.MatchDokument(m_InterneMailView.m_ChatDocName))
                        Result.Add(r);
                Array = Result;
            }

            CTabHeaderCtrlItem_InterneMailFilter filter = m_InterneMailView.GetCurFilter();
            // Without a filter tab, only the document restriction applies.
            if (filter == null)
                return Array;

            List<XmlElementInterneMailItem> Result2 = new List<XmlElementInterneMailItem>();

            foreach (XmlElementInterneMailItem r in Array)
                if (filter.MatchtZusatzfilter(r))
                    Result2.Add(r);

            return Result2;
        }
    }
}
