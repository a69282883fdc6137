/*
 * Tabbed view base for time lists, plus its filter manager. CZeitBaseView creates its tabs lazily
 * through abstract factory methods. It loads the document data and the serial-number helper in
 * parallel, sorts the data, and after loading passes GetDaten to the list tab. The filter manager
 * creates filter pages and restarts the list search when the list needs updating.
 * CZeitBaseItemView<T> connects everything to a CZeitBaseDoc<T>: it copies the items into a
 * base-typed list and casts them back to T when a content page is to be shown.
 */
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using WebServerBase.Zugriffsrechte;
using ObbeNex.XMLHelper;
using ObbeNex.DocView;
using ObbeNex.Controls;
using ObbeNex.Pages;
using PelbeRen.ZeitmgmtBase.Pages;
using System.Threading.Tasks;
using PelbeRen.ZeitmgmtBase.Base;

namespace PelbeRen.ZeitmgmtBase.DocView
{
    #region CFilterVerwaltung_ZeitBase
    public class CFilterVerwaltung_ZeitBase : CFilterVerwaltung
    {
        private CZeitBaseView? m_Parent;

        public CFilterVerwaltung_ZeitBase(CZeitBaseView? _Parent) : base(_Parent!)
        {
            m_Parent = _Parent;
        }

        public override IFilterMainPage CreateFilter()
        {
            return new CTabHeaderCtrlItem_BaseZeitFilter(m_Parent);
        }

        public CTabHeaderCtrlItem_BaseZeitFilter? GetCurFilter()
        {
            if (m_CurFilter == null)
                return null;
            // The current filter is returned only if it is a CTabHeaderCtrlItem_BaseZeitFilter;
            // any other filter type gives null.
            return m_CurFilter as CTabHeaderCtrlItem_BaseZeitFilter;
        }

        protected override void UpdateListeNow()
        {
            // The returned Task is not awaited, so the search keeps running after this method
            // returns.
            m_Parent!.StarteSucheNow();
        }

    }
    #endregion

    public abstract class CZeitBaseView : CView_TabBase
    {
        public CZeitBaseView(CDocument _Doc) : base(_Doc) 
        {
            m_ShowTab = T_ShowTabAs.Tabs;
            m_FilterVerwaltung = new CFilterVerwaltung_ZeitBase(this);
        }

        protected CFilterVerwaltung_ZeitBase? m_FilterVerwaltung;
        protected abstract CTabHeaderCtrlItem_BaseZeitliste CreateTabZeiten();
        protected abstract CTabHeaderCtrlItem_BaseZeitFilter CreateTabFilter();
        protected abstract CTabHeaderCtrlItem_BaseZeitUeberblick CreateTabUeberblick();

        private CTabHeaderCtrlItem_BaseZeitliste? _TabZeiten;
        private CTabHeaderCtrlItem_BaseZeitUeberblick? _TabUeberblick;

        /// <summary>
        /// The first access calls CreateTabZeiten. In CZeitBaseItemView that call reads GetDaten,
        /// so the tab starts with the data present at that moment.
        /// </summary>
        public CTabHeaderCtrlItem_BaseZeitliste m_TabZeiten
        {
            get
            {
                if (_TabZeiten == null)
                    _TabZeiten = CreateTabZeiten();
                return _TabZeiten;
            }
        }
        public CTabHeaderCtrlItem_BaseZeitUeberblick m_TabUeberblick
        {
            get
            {
                if (_TabUeberblick == null)
                    _TabUeberblick = CreateTabUeberblick();
                return _TabUeberblick;
            }
        }

        public MFListViewMitSuche<XmlElementZeitItemBase> GetListView()
        {
            return m_TabZeiten.m_MFListViewMitSuche!;
        }

        #region LadeDaten

        public void GotoTabDaten()
        {
            GotoTab(m_TabZeiten);
        }

        private void LadeSeriennummernHelper_CanBlock()
        {
            CSeriennummernHelper.Current.Update().Wait();
        }

        /// <summary>
        /// The base load and the serial-number update run at the same time on the thread pool. Wait
        /// blocks until both are done, and only then is the list sorted, so the sort always sees
        /// the loaded data.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            Task.WhenAll(new List<Task>() {
                Task.Run(()=> { base.LadeDaten_CanBlock(); }),
                Task.Run(()=> { LadeSeriennummernHelper_CanBlock(); })
            }).Wait();

            Sortiere_DatumAbsteigend_ZeitAufsteigend();
        }

        protected abstract void Sortiere_DatumAbsteigend_ZeitAufsteigend();

        #endregion

        #region
        protected void UpdateListView()
        {
            // GetDaten builds a new list from the document's current list, so the tab gets
            // whatever order the sort above left there.
            if (m_TabZeiten != null)
                m_TabZeiten.UpdateListView(GetDaten());
        }
        #endregion

        #region AfterLoadData_UITask
        protected override void AfterLoadData_UITask()
        {
            base.AfterLoadData_UITask();
            // The base handling runs first, and then the list tab is refreshed with the loaded
            // data.
            UpdateListView();
        }
        #endregion

        #region GetDaten
        public abstract List<XmlElementZeitItemBase> GetDaten();
        #endregion

        #region AddShortcuts
        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            // The filter manager adds its shortcut images for this view's document.
            m_FilterVerwaltung!.AddShortcutImages(m_Doc);
        }
        #endregion

        #region Filter
        public abstract bool MatchtZusatzfilter(XmlElementZeitItemBase Item);
        public CTabHeaderCtrlItem_BaseZeitFilter? GetCurFilter()
        {
            if (m_FilterVerwaltung == null)
                return null;
            return m_FilterVerwaltung.GetCurFilter();
        }
        #endregion

        #region StarteSucheNow
        public async Task StarteSucheNow()
        {
            await m_TabZeiten.m_MFListViewMitSuche!.StarteSuche();
        }

        public abstract PageBaseWithProgress? CreatePageShowContent_H(XmlElementZeitItemBase? Item);

        #endregion

        /// <summary>
        /// By default a site filter is offered with no fixed site name; subclasses can override
        /// this to fix the name.
        /// </summary>
        public virtual bool HabeBaustellenFilter(out string FesterBstName)
        {
            FesterBstName = "";
            return true;
        }
    }

    public abstract class CZeitBaseItemView<T> : CZeitBaseView
        where T : XmlElementZeitItemBase, new()
    {
        private CZeitBaseDoc<T> m_ZeitBaseDoc;

        protected abstract PageBaseWithProgress? CreatePageShowContent(T Item);

        public CZeitBaseItemView(CZeitBaseDoc<T> _Doc) : base(_Doc)
        {
            m_ZeitBaseDoc = _Doc;
        }

        /// <summary>
        /// Each call copies the items into a new list in the document's order, so adding to or
        /// removing from the returned list leaves the document unchanged.
        /// </summary>
        public override List<XmlElementZeitItemBase> GetDaten()
        {
            var Daten = new List<XmlElementZeitItemBase>();
            foreach (T Item in m_ZeitBaseDoc.m_Data.GetList())
                Daten.Add(Item);
            return Daten;
        }

        protected override void Sortiere_DatumAbsteigend_ZeitAufsteigend()
        {
            // This sorts the document's own list in place, so it changes the order that both
            // saving and GetDaten see afterwards.
            CCommon.Sortiere_DatumAbsteigend_ZeitAufsteigend<T>(m_ZeitBaseDoc.m_Data.GetList());
        }

        protected override CTabHeaderCtrlItem_BaseZeitliste CreateTabZeiten()
        {
            return new CTabHeaderCtrlItem_BaseZeitliste(this, GetDaten());
        }

        protected override CTabHeaderCtrlItem_BaseZeitFilter CreateTabFilter()
        {
            return new CTabHeaderCtrlItem_BaseZeitFilter(this);
        }

        /// <summary>
        /// Reading the two properties creates the tabs if needed, so the times tab is added before
        /// the overview tab. The times tab is also what this method returns.
        /// </summary>
        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            if (m_TabZeiten != null)
                Array.Add(m_TabZeiten);
            if (m_TabUeberblick != null)
                Array.Add(m_TabUeberblick);
            return m_TabZeiten!;
        }

        public override bool MatchtZusatzfilter(XmlElementZeitItemBase Item)
        {
            // With no current filter, every item matches.
            var Filter = GetCurFilter();
            if (Filter == null)
                return true;
            return Filter.MatchtZusatzfilter(Item);
        }

        public override PageBaseWithProgress? CreatePageShowContent_H(XmlElementZeitItemBase? Item)
        {
            // Items that are not of type T get no content page and return null.
            if (Item is T TypedItem)
                return CreatePageShowContent(TypedItem);
            return null;
        }
    }
}
