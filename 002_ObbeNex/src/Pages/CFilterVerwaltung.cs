/*
 * Abstract manager for a page's filter: it adds a filter button and a clear-filter button to a
 * toolbar and opens the filter dialog. Subclasses create filters and refresh their list. The clear
 * button is visible only while a current filter exists.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;

namespace ObbeNex.Pages
{
    public abstract class CFilterVerwaltung
    {
        /// <summary>
        /// Set by the filter dialog after a successful OK; null means no filter is active.
        /// </summary>
        public IFilterMainPage m_CurFilter = null;
        
        private PageBaseWithProgress m_Parent;
        private CShortcutImage m_BtnFilter;
        private CShortcutImage m_BtnFilterAus;

        //Rückgabe null, wenn Keine vorhanden

        public abstract IFilterMainPage CreateFilter();
        protected abstract void UpdateListeNow();

        public CFilterVerwaltung(PageBaseWithProgress _Parent)
        {
            m_Parent = _Parent;
        }

        public virtual void Reset()
        {
            m_CurFilter = null;
            // m_BtnFilterAus is assigned in AddShortcutImages, so Reset needs that call to have
            // run first.
            m_BtnFilterAus.IsVisible = false;   //Filter existiert nun nicht mehr
            UpdateListeNow();
        }

        public void ShowFilter(CDocument Doc)
        {
            IFilterMainPage Filter = m_CurFilter;
            // An existing filter is reopened for editing; a new one is created only when none
            // exists, and a null result opens no page.
            if (Filter == null)
                Filter = CreateFilter();
            if (Filter != null)
                m_Parent.StartNewPage(new CFilterMainPage(Filter, Doc, this));
        }

        public void AddShortcutImages(CDocument Doc)
        {
            AddShortcutImages(m_Parent.m_ToolbarUnten, Doc);
        }

        public void AddShortcutImages(CToolbar Toolbar, CDocument Doc)
        {
            Toolbar.AddShortcutImageButton(ref m_BtnFilter, "Filter.png", () => ShowFilter(Doc));
            Toolbar.AddShortcutImageButton(ref m_BtnFilterAus, "NoFilter.png", Reset);
            m_BtnFilterAus.IsVisible = m_CurFilter != null; //Bisher kein Filter verhanden
        }

        public virtual void OnPageSchliessen()
        {
        }

    }
}
