/*
 * Provides a generic base page that shows a searchable list or, when nothing was loaded, a centred
 * empty-text label. LadeDaten_CanBlock asks the subclass for an item source through
 * BuildList_CanBlock, records in m_bHasData whether it has data and sorts its full array.
 * AfterLoadData_UITask then hands the source to the list control, and ShowCtrls uses the same flag
 * to choose between list and empty label. The nested control sends filtering, sorting and item
 * taps back to the page. OnAppearing rebuilds the action list before setting the item template:
 * the first action runs on tap, and any further actions become swipe items or an option-button
 * menu.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;

namespace ObbeNex.Pages
{
    /// <summary>
    /// Routes the list control's filter, sort and execute hooks to the owning page, so subclasses
    /// of the page, not of the control, decide how these behave.
    /// </summary>
    public class PageBaseWithListView_MFListViewMitSucheCtrl<T> : MFListViewMitSuche<T> where T : IMatchSuchbegriff
    {
        PageBaseWithListView<T> m_Parent;

        public PageBaseWithListView_MFListViewMitSucheCtrl(PageBaseWithListView<T> _Parent) : base()
        {
            m_Parent = _Parent;
        }
        protected override List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken)
        {
            return m_Parent.AnwendenZusatzfilter(Array, cancelToken);
        }
        protected override void AnwendenSortierung(List<T> Array, CancellationToken cancelToken)
        {
            m_Parent.AnwendenSortierung(Array, cancelToken);
        }

        protected override void Execute(T Item)
        {
            m_Parent.OnItemAction(Item);
        }
    }

    public abstract class PageBaseWithListView<T> : PageBaseWithProgress where T : IMatchSuchbegriff
    {
        CLabel? _EmptyLabel = null;
        CStackLayout? _EmptyCtrl = null;
        PageBaseWithListView_MFListViewMitSucheCtrl<T>? _ListViewCtrl = null;
        /// <summary>
        /// Stays false until a load returns a non-null source that reports data, so before the
        /// first load ShowCtrls shows the empty label and hides the list.
        /// </summary>
        bool m_bHasData = false;
        protected IListViewItemSource<T>? m_ItemListSource = null;

        protected abstract IListViewItemSource<T>? BuildList_CanBlock();

        /// <summary>
        /// Created on first access; the m_EmptyCtrl getter reads this property, so the empty layout
        /// and AddContent use the same label instance.
        /// </summary>
        CLabel m_EmptyLabel
        {
            get
            {
                if(_EmptyLabel == null)
                {
                    _EmptyLabel = CCommon.CreateLabel("");
                }
                return _EmptyLabel;
            }
        }

        CStackLayout m_EmptyCtrl
        {
            get
            {
                if(_EmptyCtrl== null)
                {
                    _EmptyCtrl = new CStackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    _EmptyCtrl.Add(m_EmptyLabel);
                }
                return _EmptyCtrl;
            }
        }


        /// <summary>
        /// Built through the overridable CreateListView on first access, so a subclass can supply
        /// its own control; the fill options are set only at that creation.
        /// </summary>
        protected PageBaseWithListView_MFListViewMitSucheCtrl<T> m_ListViewCtrl
        {
            get
            {
                if(_ListViewCtrl== null)
                {
                    _ListViewCtrl = CreateListView();
                    _ListViewCtrl.HorizontalOptions = LayoutOptions.FillAndExpand;
                    _ListViewCtrl.VerticalOptions = LayoutOptions.FillAndExpand;
                }
                return _ListViewCtrl;
            }
        }

        /// <summary>
        /// When true, extra actions become swipe items; when false and there is more than one
        /// action, each row gets an option button instead.
        /// </summary>
        protected bool m_bUseMenuItemAction = true;
        protected readonly List<CAction> m_VerfuegbareListenActions = new List<CAction>();

        /// <summary>
        /// An empty name means no column is chosen yet, so the first SetSortierSpalte call with a
        /// non-empty name takes the branch that applies the column's default direction.
        /// </summary>
        protected string m_CurrentSortierSpalte = "";
        protected bool m_CurrentSortierRichtungAufsteigend = true;

        public PageBaseWithListView() : base()
        {
            ;
        }


        protected virtual PageBaseWithListView_MFListViewMitSucheCtrl<T> CreateListView()
        {
            return new PageBaseWithListView_MFListViewMitSucheCtrl<T>(this);
        }

        protected virtual string GetTextEmptyList()
        {
            return "Keine Daten gefunden";
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            m_EmptyLabel.Text = GetTextEmptyList();
            m_ListViewCtrl.AddTo(Parent);
            // The empty layout goes into the list control's own m_VisibleOnOf container, so
            // ShowCtrls can swap it with the list in the same area.
            m_ListViewCtrl.m_VisibleOnOf.Children.Add(m_EmptyCtrl.GetMainView());
        }

        /// <summary>
        /// Both the async and the immediate show paths call this first, so visibility follows the
        /// result of the most recent load.
        /// </summary>
        protected void ShowCtrls()
        {
            m_EmptyLabel.TextColor = MFColors.m_ColorForeground;
            m_EmptyLabel.BackgroundColor = MFColors.m_ColorWindowBackground;
            m_EmptyCtrl.IsVisible = !m_bHasData;
            m_ListViewCtrl.SetVisible(m_bHasData);
        }

        public override Task ShowData()
        {
            ShowCtrls();
            return base.ShowData();
        }

        public override void ShowDataImmediate()
        {
            ShowCtrls();
            base.ShowDataImmediate();
        }


        protected override void LadeDaten_CanBlock()
        {
            m_ItemListSource = BuildList_CanBlock();
            m_bHasData = (m_ItemListSource != null) && m_ItemListSource.HasData();

            if (m_bHasData)
            {
                // Uses the current column and direction, so a reload keeps the order the user
                // picked; without data no sorting is attempted.
                AnwendenSortierung(m_ItemListSource.GetGesamtArray(), CancellationToken.None);
            }
        }

        protected override void AfterLoadData_UITask()
        {
            // With a null source nothing is assigned to the list control.
            if (m_ItemListSource != null)
            {
                m_ItemListSource.SetItemSource(m_ListViewCtrl);
            }
        }

        protected virtual string GetSimpleItemText(string Text)
        {
            return Text;
        }

        /// <summary>
        /// Only the display direction goes through GetSimpleItemText; ConvertBack hands the value
        /// back unchanged.
        /// </summary>
        class CGetSimpleItemTextConverter : IValueConverter
        {
            PageBaseWithListView<T> m_Parent;

            public CGetSimpleItemTextConverter(PageBaseWithListView<T> _Parent)
            {
                m_Parent = _Parent;
            }

            public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
            {
                return m_Parent.GetSimpleItemText((string)value);
            }

            public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
            {
                return value;
            }
        }

        protected virtual IValueConverter CreateListItemNameValueConverter()
        {
            return new CGetSimpleItemTextConverter(this);
        }

        protected virtual Binding CreateListItemNameBinding(string NameBinding)
        {
            return new Binding(NameBinding,
                               BindingMode.Default,
                               CreateListItemNameValueConverter());
        }

        protected DataTemplate CreateSimpleListeDataTemplate(string NameBinding)
        {
            return DataTemplate_SimpleText.Create(CreateListItemNameBinding(NameBinding));
        }

        protected virtual bool IstDefaultSortierRichtungAufsteigend(string Spalte)
        {
            return true;
        }

        protected virtual CLabel CreateMainItemLabel(string BindingName)
        {
            CLabel result =  MFViewCell.CreateTransparentLabel("");
            result.SetBinding(Label.TextProperty, CreateListItemNameBinding(BindingName));
            return result;
        }

        protected abstract View CreateMainItemView();

        protected DataTemplate CreateDataTemplate()
        {
            // The factory runs for each row the control creates and reads m_bUseMenuItemAction and
            // the action count at that moment.
            return new DataTemplate(() =>
            {
                View ItemView = CreateMainItemView();
                View MainView;
                // With zero or one action there is nothing to offer beyond the tap action, so the
                // row is just the item view without an option button.
                if (m_bUseMenuItemAction || m_VerfuegbareListenActions.Count <= 1)
                {
                    MainView = ItemView;
                }
                else
                {
                    CShortcutImage ImageButton = CCommon.CreateOptionButton();
                    // Binding to "." passes the row's own data object as the command parameter, so
                    // the command selects that item before opening its options.
                    ImageButton.SetBinding(CShortcutImage.CommandParameterProperty, ".");
                    ImageButton.Command = new Command((Item) =>
                    {
                        m_ListViewCtrl.SelectedItem = Item;
                        OnItemOption(Item);
                    });

                    CStackLayout Layout = new CStackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        Padding = 0
                    };
                    Layout.Add(ItemView);
                    Layout.Add(ImageButton);
                    MainView = Layout.GetMainView();
                }

                if (m_bUseMenuItemAction)
                {
                    if (m_VerfuegbareListenActions.Count > 1)
                    {
                        SwipeItems ContextActions = new SwipeItems();
                        // Starts at index 1 because action 0 is the default tap action run by
                        // OnItemAction; three actions, for example, give two swipe items.
                        for (int i = 1; i < m_VerfuegbareListenActions.Count; i++)
                        {
                            CAction Action = m_VerfuegbareListenActions[i];
                            ContextActions.Add(SwipeHelper.CreateSwipeItemForListViewItem(Action.m_Bezeichnung, Action.m_strResIcon, Action.DoAction));
                        }
                        SwipeHelper.InitContextActions(ref MainView, ContextActions);
                    }
                }

                return MainView;
            });
        }


        protected virtual void InitVerfuegbareListenActions()
        {
            ;
        }

        protected override void OnAppearing()
        {
            // Clearing first keeps repeated appearances from piling up duplicate actions; the
            // template is assigned afterwards so rows are built from the fresh list.
            m_VerfuegbareListenActions.Clear();
            InitVerfuegbareListenActions();
            m_ListViewCtrl.ItemTemplate = CreateDataTemplate;
            base.OnAppearing();
        }


        protected virtual List<CAction> GetItemActions(object _Item)
        {
            return m_VerfuegbareListenActions;
        }

        protected virtual async void OnItemOption(object Item)
        {
            // Offers the full list from GetItemActions, including the tap action; an empty list
            // returns without a prompt, and a null selection runs nothing.
            List<CAction> PossibleActions = GetItemActions(Item);
            if (PossibleActions.Count == 0) return;
            CAction? Action = await CAction.SelectActionAlsoIfOne(PossibleActions, this, "Option");
            if (Action != null)
            {
                Action.DoAction(Item);
            }
        }

        internal void OnItemAction_FromListView(object Item)
        {
            OnItemAction(Item);
        }

        public virtual void OnItemAction(object Item)
        {
            // Only the first action runs on a tap; with no actions a tap does nothing.
            if (m_VerfuegbareListenActions.Count < 1) return;
            m_VerfuegbareListenActions[0].DoAction(Item);
        }

        protected void OnChangedSortierung()
        {
            m_ListViewCtrl?.StarteSuche();
        }

        /// <summary>
        /// Choosing "Name" twice: the first call sets column Name with
        /// IstDefaultSortierRichtungAufsteigend("Name"), true unless overridden, and the second
        /// flips it to descending; each call then restarts the list control's search.
        /// </summary>
        protected virtual void SetSortierSpalte(string Spalte)
        {
            if (Spalte.Equals(m_CurrentSortierSpalte))
            {
                m_CurrentSortierRichtungAufsteigend = !m_CurrentSortierRichtungAufsteigend;
            }
            else
            {
                m_CurrentSortierSpalte = Spalte;
                m_CurrentSortierRichtungAufsteigend = IstDefaultSortierRichtungAufsteigend(Spalte);
            }
            OnChangedSortierung();
        }

        public virtual List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken)
        {
            return Array;
        }

        public virtual void AnwendenSortierung(List<T> Array, CancellationToken cancelToken)
        {
            // Hands the current column and direction to the item source; while no source is loaded
            // this does nothing.
            m_ItemListSource?.AnwendenSortierung(Array, m_CurrentSortierSpalte, m_CurrentSortierRichtungAufsteigend);
        }
    }
}
