/*
 * Manages the filter of a document file list page. It creates the filter tab item, returns the
 * current filter as its concrete type, and reruns the page's search when the list must update.
 * SetzeInitialenFilter is an empty hook for subclasses.
 */
using PelbeRen.Dokument.DocView;
using PelbeRen.Dokument.Pages;
using ObbeNex.Pages;

namespace PelbeRen.Dokument.Base
{
    public class CFilterVerwaltungDokumentDateiListe : CFilterVerwaltung
    {
        protected PageDokumentDateiListe m_Parent;

        public CFilterVerwaltungDokumentDateiListe(PageDokumentDateiListe _Parent)
            : base(_Parent)
        {
            m_Parent = _Parent;
        }

        public override IFilterMainPage CreateFilter()
        {
            return new CTabHeaderCtrlItem_DokumentDateiListeFilter(m_Parent);
        }

        /// <summary>
        /// Returns null both when no filter is set and when the current filter has another type.
        /// </summary>
        public CTabHeaderCtrlItem_DokumentDateiListeFilter GetCurFilter()
        {
            if (m_CurFilter == null)
            {
                return null;
            }
            return m_CurFilter as CTabHeaderCtrlItem_DokumentDateiListeFilter;
        }

        protected override void UpdateListeNow()
        {
            m_Parent.StarteSucheNow();
        }

        public virtual void SetzeInitialenFilter()
        {

        }

    }
}
