/*
 * Tabbed view that lists the items of a master-data document in a searchable list, filtered by a
 * selection in a structure tree. The list tab asks this view for its data, template, row action
 * and extra filter. The filter manager restarts the list search when the filter changes. A menu
 * entry opens a file-list page to choose a different document file.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using PelbeRen.Datenaktualisierung;
using PelbeRen.XMLElement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.DocView;

namespace PelbeRen.DocView
{
    abstract public partial class CStammdatenView<TItem> : CView_TabBase
        where TItem:XmlElementStammdaten, new()
    {
        /// <summary>
        /// The same document as the base view's m_Doc, kept with its typed item API.
        /// </summary>
        private CStammdatenDocument<TItem> m_StammdatenDocumentDoc;

        /// <summary>
        /// Connects the tree filter to this view. A filter change triggers a new list search.
        /// </summary>
        public class CFilterVerwaltung_Stammdaten : CFilterVerwaltung
        {
            private CStammdatenView<TItem> m_Parent;

            public CFilterVerwaltung_Stammdaten(CStammdatenView<TItem> _Parent)
                : base(_Parent)
            {
                m_Parent = _Parent;
            }

            public override IFilterMainPage CreateFilter()
            {
                return new CTabHeaderCtrlItem_Strukturbaum_Stammdaten(m_Parent);
            }

            /// <summary>
            /// Returns null when no filter exists or when the current filter is of another type.
            /// </summary>
            public CTabHeaderCtrlItem_Strukturbaum_Stammdaten GetCurFilter()
            {
                if (m_CurFilter == null) return null;
                return m_CurFilter as CTabHeaderCtrlItem_Strukturbaum_Stammdaten;
            }

            protected override void UpdateListeNow()
            {
                m_Parent.StarteSucheNow();
            }
        }

        public partial class CTabHeaderCtrlItem_Strukturbaum_Stammdaten : CTabHeaderCtrlItem_Strukturbaum, IFilterMainPage
        {
            /// <summary>
            /// Set through SetNewPageParent. It is not read within this class.
            /// </summary>
            private PageBaseWithProgress m_ParentPageBaseWithProgress;
            private CStammdatenView<TItem> m_Parent;
            public bool m_bFilterChanged;

            /// <summary>
            /// The tree node currently used for filtering. null means no structure filter.
            /// </summary>
            public CNewTreeViewNode_Strukturbaum m_CurSelStrukturBaum = null;
            private CNewTreeViewNode_Strukturbaum m_OldSel = null;

            public CTabHeaderCtrlItem_Strukturbaum_Stammdaten(CStammdatenView<TItem> _Parent)
            {
                m_Parent = _Parent;
                base.OnSelChanged += new EventHandler<CNewTreeViewNode_Strukturbaum>(OnSelChangedFilter);
            }

            public CTabHeaderCtrlItem GetTab()
            {
                return this;
            }

            /// <summary>
            /// Restores the selection remembered by the last SaveState. Without an earlier call,
            /// the selection is cleared.
            /// </summary>
            public void ResetFromSavedState()
            {
                m_CurSelStrukturBaum = m_OldSel;
                m_TreeView.SelectedItem = m_CurSelStrukturBaum;
            }

            /// <summary>
            /// Pushes the current selection into the tree view and remembers it. Without a tree
            /// view, nothing may be selected.
            /// </summary>
            public void SaveState()
            {
                if (m_TreeView != null) m_TreeView.SelectedItem = m_CurSelStrukturBaum;
                else ObbeNex.CObject.ASSERT(m_CurSelStrukturBaum == null);
                m_OldSel = m_CurSelStrukturBaum;
            }

            public void SetNewPageParent(PageBaseWithProgress Page)
            {
                m_ParentPageBaseWithProgress = Page;
            }

            /// <summary>
            /// The tree is rebuilt from the document before the base initialisation runs.
            /// </summary>
            public override void InitDataBk()
            {
                m_Strukturbaum = new CStrukturbaum();
                m_Parent.InitStrukturbaum(m_Strukturbaum);

                base.InitDataBk();
            }
        }

        /// <summary>
        /// The list tab is created on first access, so AddTabs and StarteSucheNow share one
        /// instance.
        /// </summary>
        public CTabHeaderCtrlItem_BaseStammdatenListe<TItem> m_TabDaten
        {
            get 
            { 
                if (_TabDaten == null) _TabDaten = new CTabHeaderCtrlItem_BaseStammdatenListe<TItem>(this); 
                return _TabDaten; 
            }
        }
        private CTabHeaderCtrlItem_BaseStammdatenListe<TItem> _TabDaten;
        private CFilterVerwaltung_Stammdaten m_FilterVerwaltung;

        abstract public void Execute(TItem Item);

        public CStammdatenView(CStammdatenDocument<TItem> _Doc)
            : base(_Doc)
        {
            // The page does not adapt its layout when the iOS keyboard appears.
            m_IOS_ON_KEYBOARD_SHOW = PlattformSpecific.KeyboardResizingAwareContentPage.T_IOS_ON_KEYBOARD_SHOW.NONE;

            m_StammdatenDocumentDoc = _Doc;
            m_ToolbarOben.m_bHasMenuOption = true;
            m_FilterVerwaltung = new CFilterVerwaltung_Stammdaten(this);
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            Array.Add(m_TabDaten);
            return m_TabDaten;
        }

        public override string GetPageSubTitle()
        {
            if (!string.IsNullOrEmpty(m_Doc.m_Filename))
            {
                return CFileHelper.GetFilenameWithoutExtension(m_Doc.m_Filename);
            }

            return m_Doc.GetProjektTitle();
        }

        /// <summary>
        /// Shows the item's "m_ListItem" value as plain text at one third of the default control
        /// font size.
        /// </summary>
        virtual public DataTemplate CreateDataTemplate()
        {
            return DataTemplate_SimpleText.Create("m_ListItem", CCommon.DefaultCtrlFontSize / 3);
        }

        virtual public List<TItem> GetDataArray()
        {
            return m_StammdatenDocumentDoc.GetList();
        }

        virtual protected List<XmlElementStrukturbaumItem> GetDataArrayStrukturbaum()
        {
            return m_StammdatenDocumentDoc.m_Daten.m_XmlStrukturbaum.GetList();
        }

        /// <summary>
        /// For each tree item, the same list is cleared and filled with that item's path, then
        /// added to the tree.
        /// </summary>
        virtual public void InitStrukturbaum(CStrukturbaum Strukturbaum)
        {
            List<XmlElementStrukturbaumItem> Array = GetDataArrayStrukturbaum();
            List<string> CurListForLoop = new List<string>();

            foreach (XmlElementStrukturbaumItem Item in Array)
            {
                CurListForLoop.Clear();
                Strukturbaum.AddStrukturbaumAlsListe(CurListForLoop, Array, Item);
                Strukturbaum.Add(CurListForLoop, false);
            }
        }

        override protected void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            m_FilterVerwaltung.AddShortcutImages(m_Doc);
        }

        public async Task StarteSucheNow()
        {
            await m_TabDaten.m_MFListViewMitSuche.StarteSuche();
        }

        public override string GetDatenstandTime()
        {
            return GetDatenstandLastWriteTime();
        }

        override protected void AddMenueEintraege()
        {
            AddMenuButton("Datei öffnen", OnDateiOeffnen, true);
        }

        /// <summary>
        /// Opens the file list. When the page is a PageDateiListeBase, choosing a file stores its
        /// name in FileNameToOpen and closes the list. Other pages are opened without these hooks.
        /// </summary>
        private async void OnDateiOeffnen()
        {
            PageDateiListeBase OpenPageDateiListe;

            PageBaseWithProgress PageDateiliste = m_StammdatenDocumentDoc.CreatePageDateiliste();
            if (PageDateiliste is PageDateiListeBase)
            {
                OpenPageDateiListe = PageDateiliste as PageDateiListeBase;
                OpenPageDateiListe.m_CreateDownloadPage = m_StammdatenDocumentDoc.CreateInterfaceDownloadPage();
                OpenPageDateiListe.OpenDocumentFileCallback += async (MFFSFile File) =>
                {
                    FileNameToOpen = File.Name;
                    await OpenPageDateiListe.OnPageSchliessen();
                };
            }

            await StartNewPage(PageDateiliste);
        }

        virtual public void AfterUpdateUIListView()
        {
        }

        /// <summary>
        /// Returns the input list itself when there is no tree filter or no selected node.
        /// Otherwise it returns a new list of the items matching that node's bit array.
        /// Cancellation is checked per item and throws OperationCanceledException.
        /// </summary>
        virtual public List<TItem> AnwendenZusatzfilter(List<TItem> Array, System.Threading.CancellationToken cancelToken)
        {
            var Filter = m_FilterVerwaltung.GetCurFilter();
            if (Filter == null) return Array;
            if (Filter.m_CurSelStrukturBaum == null) return Array;

            CBitArray BitArrayFilter = new CBitArray();
            Filter.m_CurSelStrukturBaum.InitBitArray(BitArrayFilter);

            List<TItem> retVal = new List<TItem>();
            foreach (TItem Item in Array)
            {
                cancelToken.ThrowIfCancellationRequested();

                if (Filter.m_CurSelStrukturBaum.Match(Item, BitArrayFilter))
                {
                    retVal.Add(Item);
                }
            }
            return retVal;
        }
    }
}
