/*
 * Tabbed wizard step for choosing one master-data item of type T. An optional structure tree tab
 * narrows the list shown in a data tab. The nested data tab holds no logic of its own; it forwards
 * template, data, selection and filtering to the outer step. When the data first loads
 * successfully, it also builds the tree from every item's assignment. Picking a tree node switches
 * to the data tab and restarts its search, which filters the list to items matching that node.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace ObbeNex.AssistentBase
{
    public abstract class CAssistentSchritt_StammdatenListWahl<T> : CAssistentSchritt_MitTabs
      where T : IMatchSuchbegriff, IItemMitStrukturbaum, ICompareItem
    {
        #region CTabHeaderCtrlItem_Daten
        public class CTabHeaderCtrlItem_Daten : CTabHeaderCtrlItem_StammdatenListView<T>
        {
            protected CAssistentSchritt_StammdatenListWahl<T> m_Parent;

            /// <summary>
            /// Set by OnSelChangedStrukturbaum; while null, no tree filter is applied.
            /// </summary>
            public Controls.CNewTreeViewNode_Strukturbaum m_CurSelStrukturBaum = null;



            public CTabHeaderCtrlItem_Daten(CAssistentSchritt_StammdatenListWahl<T> _Parent) : base("Liste")
            {
                m_Parent = _Parent;

            }
            protected override DataTemplate CreateDataTemplate()
            {
                return m_Parent.CreateDataTemplate();
            }

            protected override void Execute(T Item)
            {
                m_Parent.Execute(Item);
            }
            public override void UpdateUI()
            {
                base.UpdateUI();
                m_Parent.AfterUpdateUIListView();
            }
            protected virtual bool NeedSortGeleseneStammdaten()
            {
                return m_Parent.NeedSortGeleseneStammdaten();
            }
            protected override IList<T> GetBaseDataArray()
            {
                List<T> arrStammdaten = m_Parent.GetDataArray();

                if (NeedSortGeleseneStammdaten())
                {
                    // Sorts in place the list that GetDataArray returned, ordered by each item's
                    // ICompareItem.Compare.
                    arrStammdaten.Sort(new CStammdatenItemComperator());
                }
                return arrStammdaten;
            }
            protected override string GetInitialValue()
            {
                return m_Parent.m_InitialValue;
            }
            /// <summary>
            /// Clearing goes through the outer step, so the initial value is used only until the
            /// base class clears it.
            /// </summary>
            protected override void ClearInitialValue()
            {
                m_Parent.m_InitialValue = null;
            }
            protected override IStammdatenBase GetStammdaten()
            {
                return m_Parent.GetStammdaten();
            }

            protected override void OnItemSelected(T Item)
            {
                m_Parent.OnItemSelected(Item);
            }

            protected virtual void InitStrukturbaum(CStrukturbaum Strukturbaum)
            {
                m_Parent.InitStrukturbaum(Strukturbaum);
            }
            public override void InitDataBk()
            {
                // m_Stammdaten is still null before the first load, so the tree is built only
                // after the first successful base.InitDataBk.
                bool FirstCall = m_Stammdaten == null;
                base.InitDataBk();

                if (FirstCall && Base.CSuccessResult.Success(HabeDatenGeladen()))
                {
                    CStrukturbaum baum = new CStrukturbaum();
                    InitStrukturbaum(baum);
                    m_Parent.m_TabStrukturbaum.m_Strukturbaum = baum;
                }
            }

            /// <summary>
            /// The outer step's filter runs first; the tree filter then keeps only items that
            /// m_CurSelStrukturBaum.Match accepts. For example, if 10 items survive and no node is
            /// selected, all 10 are returned unchanged.
            /// </summary>
            protected override List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken)
            {
                Array = m_Parent.AnwendenZusatzfilter(Array, cancelToken);

                if (m_CurSelStrukturBaum == null)
                {
                    return Array;
                }

                // The bit array is filled once per call and reused for every item; cancellation is
                // checked on each item.
                CBitArray tempArr = new CBitArray();
                m_CurSelStrukturBaum.InitBitArray(tempArr);
                List<T> Res = new List<T>();
                foreach (var dep in Array)
                {
                    cancelToken.ThrowIfCancellationRequested();
                    if (m_CurSelStrukturBaum.Match(dep, tempArr))
                    {
                        Res.Add(dep);
                    }
                }
                return Res;
            }

            class CStammdatenItemComperator : IComparer<T>
            {
                public int Compare(T x, T y)
                {
                    return x.Compare(y);
                }
            }
        }
        #endregion 

        protected CTabHeaderCtrlItem_Strukturbaum m_TabStrukturbaum;
        protected CTabHeaderCtrlItem_Daten m_TabDaten;

        /// <summary>
        /// Read by the data tab as the initial value and set back to null through its
        /// ClearInitialValue.
        /// </summary>
        public string m_InitialValue = null;

        public CAssistentSchritt_StammdatenListWahl(CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung)
        {

        }



        protected abstract List<T> GetDataArray();
        protected abstract IStammdatenBase GetStammdaten();
        protected abstract DataTemplate CreateDataTemplate();
        protected virtual void OnItemSelected(T Item) { }

        protected virtual void AfterUpdateUIListView() { }

        public virtual List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken) { return Array; }

        #region public
        public T GetSelectedItem()
        {
            // Reading m_TabHeaderCtrl creates the tabs if needed; an item is returned only while
            // the data tab is the current tab.
            if (m_TabHeaderCtrl != null && m_TabHeaderCtrl.m_CurTab == m_TabDaten)
            {
                return m_TabDaten.GetSelectedItem();
            }
            return default(T);
        }
        public void SetSelectedItem(object NewSel)
        {
            if (m_TabDaten != null)
            {
                m_TabDaten.SetSelectedItem(NewSel);
            }
        }
        #endregion

        virtual protected CTabHeaderCtrlItem_Daten CreateDatenTab()
        {
            return new CTabHeaderCtrlItem_Daten(this);
        }
        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            // The tree tab is always created and subscribed, but it is added before the data tab
            // only when HabeStrukturBaum is true. The data tab is always the initial tab.
            m_TabStrukturbaum = new CTabHeaderCtrlItem_Strukturbaum();
            m_TabStrukturbaum.OnSelChanged += OnSelChangedStrukturbaum;

            m_TabDaten = CreateDatenTab();

            if (HabeStrukturBaum())
            {
                Array.Add(m_TabStrukturbaum);
            }
            Array.Add(m_TabDaten);

            return m_TabDaten;
        }
        protected virtual void OnSelChangedStrukturbaum(object sender, CNewTreeViewNode_Strukturbaum SelItem)
        {
            // Switches to the data tab, stores the node, and restarts the search so
            // AnwendenZusatzfilter applies it.
            m_TabHeaderCtrl.OnTabChanged(m_TabDaten);
            m_TabDaten.m_CurSelStrukturBaum = SelItem;
            m_TabDaten.StarteSuche();
        }


        protected virtual bool HabeStrukturBaum()
        {
            return false;
        }
        protected virtual bool NeedSortGeleseneStammdaten()
        {
            return true;
        }

        protected virtual void Execute(T Item) { }

        /// <summary>
        /// Calls GetDataArray again and adds each item's path list to the tree; a null list leaves
        /// the tree empty.
        /// </summary>
        protected virtual void InitStrukturbaum(CStrukturbaum Strukturbaum)
        {
            List<T> arrStammdaten = GetDataArray();
            if (arrStammdaten == null) return;

            foreach (T k in arrStammdaten)
            {
                List<string> sStrukturbaum = new List<string>();
                k.GetStrukturbaumZuordnung(sStrukturbaum);
                Strukturbaum.Add(sStrukturbaum, true);
            }
        }
    }
}
