/*
 * Extends the list base with typed item lists, per-row background colours and tap handling. Each
 * row built from an item template gets three additions: its background is bound to the item's
 * BkColor, it gets Normal and Selected visual states, and it gets a tap recognizer. The tap
 * recognizer goes through CallItemTapped to the ItemTapped event, which this class turns into a
 * call to the overridable Execute. Setting the source, whether through SetGesamtArray,
 * SetCurrentArray or ItemsSource, stamps each IListViewItem with its index and starting colour
 * before the base sees the list, and raises one event before and one after. On a selection change,
 * the old and new selected items are recoloured, using OldSelected to remember the previous one.
 */
using ObbeNex.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using SkiaSharp.Views.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace ObbeNex.Controls
{
    /// <summary>
    /// T is the row item type; OnItemTapped ignores tapped objects that are not a T.
    /// </summary>
    public class MFListView<T> : MFListViewBase
    {
        /// <summary>
        /// The setter only stores the flag; rows already coloured keep their colour until the next
        /// InitAlternatingItemBKColor run or selection change touches them.
        /// </summary>
        public bool bShowAlternatingItemBKColor { get { return _bShowAlternatingItemBKColor; } set { if (_bShowAlternatingItemBKColor != value) { _bShowAlternatingItemBKColor = value; } } }
        bool _bShowAlternatingItemBKColor = true;
        /// <summary>
        /// m_GesamtArray holds the full list from SetGesamtArray, while m_CurrentArray holds what
        /// is shown, which a derived class may narrow to a subset.
        /// </summary>
        public IList<T> m_GesamtArray;
        public IList<T> m_CurrentArray;
        /// <summary>
        /// Remembers the previously selected item so OnItemSelected can give it back its unselected
        /// colour.
        /// </summary>
        object OldSelected = null;

        /// <summary>
        /// GetVisualStateTuple looks up these names, and SetSelectedNormal_ListViewColor uses them
        /// when it creates states, so both must stay equal to the names the row views use.
        /// </summary>
        const string strStateNameNormal = "Normal";
        const string strStateNameSelected = "Selected";

        public MFListView() : base()
        {
            Init();
        }

        public MFListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            Init();
        }

        void Init()
        {
            // These are plain fields declared on MFListViewBase, not bindable properties.
            IsPullToRefreshEnabled = false;
            HasUnevenRows = true;
            SeparatorColor = MFColors.m_ListViewSelColor;
            SeparatorVisibility = SeparatorVisibility.None;
            BackgroundColor = Colors.Transparent;

            // Both events are raised by MFListViewBase: ItemSelected from its selection command
            // and ItemTapped from CallItemTapped.
            ItemSelected += OnItemSelected;
            ItemTapped += OnItemTapped;
        }


        /// <summary>
        /// Only IListViewItem instances carry a BkColor, so null and any other object are skipped
        /// without error.
        /// </summary>
        void SetBkColor(object _Item, Color c)
        {
            if (_Item == null)
                return;
            if (_Item is IListViewItem)
            {
                IListViewItem Item = (IListViewItem)_Item;

                Item.BkColor = c;
            }
        }

        /// <summary>
        /// Even indices get Color1 and odd ones Color2. For example, index 0 gives Color1 and index
        /// 3 gives Color2. A not-found item returns -1, and -1 % 2 is -1, so it also gets Color2.
        /// </summary>
        protected virtual Color GetAlternatingBkColor(object Item)
        {
            if (FindIndex(Item) % 2 != 0)
                return MFColors.m_ListViewItemColor2;
            else
                return MFColors.m_ListViewItemColor1;
        }


        /// <summary>
        /// Priority is selection colour first, then the alternating colour, then transparent.
        /// </summary>
        void SetBkColor(object Item)
        {
            Color c;
            if (Item == SelectedItem)
                c = MFColors.m_ListViewSelColor;
            else if(bShowAlternatingItemBKColor)
                c = GetAlternatingBkColor(Item);
            else
                c = Colors.Transparent;

            SetBkColor(Item, c);
        }

        /// <summary>
        /// liefert -1 wenn nix
        /// </summary>
        int FindIndex(object Item, IEnumerable Liste)
        {
            if (Liste == null)
                return -1;

            int c = 0;

            // Uses reference equality on object, so an equal but distinct instance is not found.
            // For example, the third element yields 2.
            foreach (var m in Liste)
            {
                if (m == Item)
                    return c;

                c++;
            }


            return -1;
        }

        /// <summary>
        /// liefert -1 wenn nix
        /// </summary>
        int FindIndex(object Item)
        {
            if (Item == null)
                return -1;

            // An index stamped by InitAlternatingItemBKColor is used directly; only values of 0 or
            // more count, and anything else falls back to scanning the source.
            if (Item is IListViewItem)
            {
                IListViewItem IItem = Item as IListViewItem;
                if (IItem.m_CurIndexInList >= 0)
                    return IItem.m_CurIndexInList;
            }


            // When grouping is on, ItemsSource is treated as a sequence of groups. The returned
            // index is the position inside the first group that contains the item, not a position
            // across all groups.
            if (IsGroupingEnabled)
            {
                foreach (IEnumerable v in ItemsSource)
                {
                    int i = FindIndex(Item, v);
                    if (i >= 0)
                        return i;
                }

                return -1;
            }
            else
                return FindIndex(Item, ItemsSource);
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The old item is recoloured while SelectedItem already points at the new one, so it
            // gets its alternating or transparent colour. On the first selection, OldSelected is
            // null and this call does nothing.
            SetBkColor(OldSelected);
            SetBkColor(e.SelectedItem);

            OldSelected = e.SelectedItem;
        }


        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            object o = e.Item;
            if (o != null)
            {
                if (o is T)
                {
                    T it = (T)o;
                    // Execute receives the item already cast to T.
                    Execute(it);
                }
            }

        }


        /// <summary>
        /// Hook for derived lists; the default ignores taps.
        /// </summary>
        protected virtual void Execute(T Item)
        {
        }


        public virtual void AddTo(CStackLayout Parent)
        {
            Parent.Add(this);
        }

        public virtual void SetVisible(bool bIsVisible)
        {
            IsVisible = bIsVisible;
        }


        /// <summary>
        /// InitialValue is not used here; MFListViewMitSuche's override reads it.
        /// </summary>
        public virtual void SetGesamtArray(IList<T> _GesamtArray, string InitialValue = null)
        {
            m_GesamtArray = _GesamtArray;
            {
                SetCurrentArray(_GesamtArray);
            }
        }


        /// <summary>
        /// Returns early on null, on an empty list, or when alternating colours are off; in those
        /// cases no indices are stamped and FindIndex scans instead. Only the first element is
        /// type-checked, so the loop expects every element to implement IListViewItem.
        /// </summary>
        public void InitAlternatingItemBKColor(IList<T> _Data)
        {
            if (_Data == null)
                return;

            if (_Data.Count == 0)
                return;

            if (bShowAlternatingItemBKColor == false)
                return;

            if (_Data[0] is IListViewItem)
            {
                for (int i = 0; i < _Data.Count; i++)
                {
                    IListViewItem Curr = _Data[i] as IListViewItem;

                    // The index is stored before SetBkColor so GetAlternatingBkColor reads it
                    // without scanning. For example, i = 1 gives Color2 unless that item is
                    // selected.
                    Curr.m_CurIndexInList = i;

                    SetBkColor(Curr);
                }
            }
        }


        /// <summary>
        /// Write-only; the factory is invoked once, at assignment, to produce the template that
        /// gets wrapped.
        /// </summary>
        public Func<DataTemplate> ItemTemplate { set { SetItemTemplate(value); } }

        /// <summary>
        /// Returns the first state in the group with the given name, or null.
        /// </summary>
        VisualState? GetVisualState(VisualStateGroup group, string Name)
        {
            foreach (var v in group.States)
            {
                if (v.Name == Name)
                    return v;
            }
            return null;
        }

        (VisualStateGroup?, VisualState?) GetVisualStateTuple(View vw, string Name)
        {
            // Searches every visual state group attached to the view and returns the first group
            // holding a state with that name, together with that state.
            foreach (var Curr in VisualStateManager.GetVisualStateGroups(vw))
            {
                var List = GetVisualState(Curr, Name);
                if (List != null)
                    return (Curr, List);
            }

            return (null, null);
        }


        /// <summary>
        /// Makes sure the row has a Selected state that paints the selection colour. If only Normal
        /// exists, Selected is added to the same group. If neither exists, a new group holding both
        /// is attached. Any other combination is accepted silently only for SKCanvasView and
        /// asserts otherwise, and any exception also asserts.
        /// </summary>
        void SetSelectedNormal_ListViewColor(View vw)
        {
            try
            {
                var (VisualGrp_Normal, State_Normal) = GetVisualStateTuple(vw, strStateNameNormal);
                var (VisualGrp_Selected, State_Selected) = GetVisualStateTuple(vw, strStateNameSelected);

                VisualState StateNormal = new VisualState { Name = strStateNameNormal };

                VisualState StateSelected = new VisualState { Name = strStateNameSelected };
                StateSelected.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = MFColors.m_ListViewSelColor });


                if (State_Normal != null && State_Selected == null)
                {
                    VisualGrp_Normal.States.Add(StateSelected);
                }
                else if (State_Normal == null && State_Selected == null)
                {
                    VisualStateGroup vsg = new VisualStateGroup() { Name = "vsg_" + vw.GetType().Name };
                    vsg.States.Add(StateNormal);
                    vsg.States.Add(StateSelected);
                    VisualStateManager.GetVisualStateGroups(vw).Add(vsg);
                }
                else
                {
                    if (vw is SKCanvasView)
                    {
                    }
                    else
                        CObject.ASSERT(false);
                }

            }
            catch (Exception E)
            {
                CObject.ASSERT(false);
            }
        }


        void SetItemTemplate(Func<DataTemplate> _DataTemplateFactory)
        {
            SetItemTemplate(_DataTemplateFactory());
        }

        /// <summary>
        /// Templates without a LoadTemplate are assigned unchanged, with no binding, states or tap
        /// handling added.
        /// </summary>
        void SetItemTemplate(DataTemplate NewItemTemplate)
        {

            var OldLoadTermplate = NewItemTemplate.LoadTemplate;

            if (OldLoadTermplate != null)
            {
                NewItemTemplate.LoadTemplate = () =>
                {
                    var o = OldLoadTermplate();
                    View MainView = null;
                    // For a CStackLayout the inner main view is used and returned as the row,
                    // instead of the object the template produced.
                    if (o is CStackLayout)
                    {
                        MainView = (o as CStackLayout).GetMainView();
                    }
                    else if (o is View)
                    {
                        MainView = o as View;
                    }
                    else
                        CObject.ASSERT(false);

                    if (MainView != null)
                    {
                        // The binding path is resolved against the row's binding context, the item
                        // whose BkColor SetBkColor writes.
                        MainView.SetBinding(VisualElement.BackgroundColorProperty, "BkColor");
                        SetSelectedNormal_ListViewColor(MainView);
                    }


                    View ViewForTap = MainView;

                    // For a ContentView the tap recognizer is placed on its Content rather than
                    // the wrapper.
                    if (ViewForTap is ContentView)
                    {
                        ViewForTap = (ViewForTap as ContentView).Content;
                    }

                    TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();


                    // "." binds the command parameter to the row's binding context, so the command
                    // receives the row's item.
                    tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                    tapGestureRecognizer.Command = new Command(

                        async (object Item) =>
                        {

                            // The press feedback is awaited before the tap flow runs.
                            await ObbeNex.Base.CCommon.ShowPress(ViewForTap);
                            CallItemTapped(Item);
                        });

                    ViewForTap?.GestureRecognizers.Add(tapGestureRecognizer);


                    return MainView;

                };
            }

            base.ItemTemplate = NewItemTemplate;
        }


        /// <summary>
        /// Hides the base property with new, so only assignments through an MFListView&lt;T&gt;
        /// reference go through SetItemsSource; assignments through a base-typed reference bypass
        /// it.
        /// </summary>
        public new IEnumerable ItemsSource { get { return base.ItemsSource; } set { SetItemsSource(value); } }

        public event EventHandler<IList<T>> m_OnItemsSourceChange;
        public event EventHandler<IList<T>> m_OnItemsSourceChanged;

        /// <summary>
        /// Steps run in this order: stamp indices and colours, raise m_OnItemsSourceChange, assign
        /// the source, then raise m_OnItemsSourceChanged. A source that is not an IList&lt;T&gt; is
        /// still assigned but gets no colouring and raises no events.
        /// </summary>
        internal void SetItemsSource(IEnumerable _Data)
        {
            IList<T> List = _Data as IList<T>;
            if (List != null)
            {
                InitAlternatingItemBKColor(List);
            
                if(m_OnItemsSourceChange != null)
                {
                    m_OnItemsSourceChange(this, List);
                }
            }

            //unclean real trick for faster updates
            base.ItemsSource = null;
            base.ItemsSource = _Data;


            if (List != null)
            {
                m_OnItemsSourceChanged?.Invoke(this, List);
            }
        }

        protected virtual void SetCurrentArray(IList<T> _Data)
        {
            // The source is replaced before m_CurrentArray, so both ItemsSource events still see
            // the previous m_CurrentArray.
            SetItemsSource(_Data);
            m_CurrentArray = _Data;
        }


        /// <summary>
        /// Returns true as soon as the source yields one element; with grouping on, an empty group
        /// still counts.
        /// </summary>
        public bool HabeDaten()
        {
            if (ItemsSource == null)
                return false;

            foreach (var V in ItemsSource)
            {
                return true;
            }

            return false;
        }

    }


}
