/*
 * Provides check-box list tabs whose items remember the order in which they were checked, along
 * with base classes for a search list tab, a master-data tab and a tree filter tab. Each tab loads
 * its data once in InitDataBk, which is flagged for background processing, and then shows it in
 * UpdateUI. The search base either shows the data date or hides the list and shows the load error.
 * The selection tab clears all checks, re-applies a pending initial selection by text, keeps a
 * shared CLabelCurrentSelections counter in step and scrolls to the first match. A nested list
 * view forwards sorting, filtering, search container creation and item taps back to the owning
 * tab.
 */
namespace ObbeNex.Controls;

using ObbeNex.Base;
using ObbeNex.DataTemplates;
using PlattformSpecific.NotificationImpl;
using ObbeNex.Pages;
using ObbeNex.DocView;

using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;


#nullable enable

/*----------------------------------------------------------------------------------*/

public abstract class CListViewItemForSelection : CListViewItem, IMatchSuchbegriff, IItemMitCheckBox
{
    /// <summary>
    /// Equals the property name, so InvokePropertyChange in SetCheck notifies bindings on
    /// m_ListItemChecked.
    /// </summary>
    public const string PropertyName_ListItemChecked = "m_ListItemChecked";
    /// <summary>
    /// Shared by all items; each new check draws the next value, so a later check gets a larger
    /// number than an earlier one.
    /// </summary>
    private static long m_NextLfdNrChecked;
    /// <summary>
    /// Zero means unchecked; a positive value is the sequence number drawn when the item was last
    /// checked.
    /// </summary>
    private long m_LfdNrChecked;
    /// <summary>
    /// Read-only in effect: the setter discards the value and the getter delegates to GetText.
    /// </summary>
    public string m_ListItemText
    {
        get => GetText();
        set
        {}
    }
    public bool m_ListItemChecked 
    {
        get => m_LfdNrChecked > 0;
        // Setting this directly raises CheckedChanged but neither adjusts the selection counter
        // nor raises the property change; SetCheck does both. Assigning the current state again
        // changes nothing, so a checked item keeps its old sequence number.
        set
        {
            bool bOldValue = (m_LfdNrChecked > 0);
            if (value != bOldValue)
            {
                // Interlocked keeps the numbers unique even when items are checked from several
                // threads.
                m_LfdNrChecked = value ? Interlocked.Increment(ref m_NextLfdNrChecked) : 0;
                CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(m_LfdNrChecked > 0));
            }
        }
    }


    public event EventHandler<CheckedChangedEventArgs>? CheckedChanged;

    /// <summary>
    /// Optional; when null, checks are not counted.
    /// </summary>
    CLabelCurrentSelections? m_LabelCurrentSelections;

    public CListViewItemForSelection(CLabelCurrentSelections? _LabelCurrentSelections)
    {
        m_LabelCurrentSelections = _LabelCurrentSelections;
    }

    /// <summary>
    /// Compares the check sequence numbers so GetSelectedItems can list items in check order; every
    /// unchecked item carries 0.
    /// </summary>
    public static int CompareLfdNrChecked(CListViewItemForSelection Item1, CListViewItemForSelection Item2)
    {
        return CCompare.Compare(Item1.m_LfdNrChecked, Item2.m_LfdNrChecked, 0.001);
    }

    public abstract string GetText();


    /// <summary>
    /// SelectAll and DeselectAll force the state, while ToggleAll flips it. The counter and
    /// notification only run when the state really changed, so SelectAll on an already checked item
    /// is not counted twice.
    /// </summary>
    public void SetCheck(T_SelectAll Mode)
    {
        bool bOldChecked = m_ListItemChecked;

        switch (Mode)
        {
            case T_SelectAll.SelectAll:    m_ListItemChecked = true;                break;
            case T_SelectAll.DeselectAll:  m_ListItemChecked = false;               break;
            case T_SelectAll.ToggleAll:    m_ListItemChecked = !bOldChecked;        break;
        }
        if (bOldChecked != m_ListItemChecked)
        {
            if (m_LabelCurrentSelections != null)
            {
                m_LabelCurrentSelections.CurrentCount += m_ListItemChecked ? 1 : -1;
            }
            InvokePropertyChange(PropertyName_ListItemChecked);
        }
    }

    // Gibt true zurück wenn der Suchbegriff stimmt, und damit das Item gefiltert werden soll.
    public virtual bool Match(string Suchbegriff)
    {
        if (CCommon.Contains(m_ListItemText, Suchbegriff))
        {
            return true;
        }
        return false;
    }
}

/************************************************************************************/

public abstract class CTabHeaderCtrlItem_ListViewForSelection<T> : CTabHeaderCtrlItem_ListViewMitSuche<T>, ILabelCurrentSelectionsParent where T : CListViewItemForSelection
{
    /// <summary>
    /// When false, SetCheck keeps at most one item checked.
    /// </summary>
    protected bool m_bModeMultiSelection = true;
    /// <summary>
    /// Texts to pre-check. UpdateUI applies and then clears them; until then IsChecked decides by
    /// these texts instead of the check flags.
    /// </summary>
    private IList<string>? m_InitialeSelection;
    protected List<T>? m_Data;
    protected CSuccessResult? m_LoadingSuccess;
    protected CLabelCurrentSelections? m_LabelCurrentSelections;
    protected PageBaseWithProgress m_Parent;
    public CTabHeaderCtrlItem_ListViewForSelection(PageBaseWithProgress _Parent, string _Title, string _IconID = null) : base(_Title, _IconID)
    {
        m_Parent = _Parent;
        // Created in the constructor so InitContent and UpdateUI can use it directly.
        m_LabelCurrentSelections = new CLabelCurrentSelections(this);
    }
    protected abstract CSuccessResult LoadDataInBK(List<T> Result);
    public override bool NeedsDataProcessingInBackground()
    {
        return true;
    }
    public override void InitDataBk()
    {
        // Loads only on the first call. Afterwards m_Data stays non-null, so a failed load is not
        // retried and HabeDatenGeladen keeps reporting the stored result.
        if (m_Data == null)
        {
            m_Data = new List<T>();
            m_LoadingSuccess = LoadDataInBK(m_Data);
        }
    }
    protected override IList<T> GetBaseDataArray()
    {
        return m_Data;
    }
    protected override CSuccessResult? HabeDatenGeladen()
    {
        return m_LoadingSuccess;
    }
    protected override DataTemplate CreateDataTemplate()
    {
        return DataTemplate_SimpleTextMitCheckBox.Create(typeof(T));
    }
    /// <summary>
    /// Clears the flags directly and bypasses SetCheck, so the selection counter is not touched;
    /// UpdateUI sets it to 0 right after calling this.
    /// </summary>
    protected void DeselectAll()
    {
        if (m_Data != null)
        {
            foreach (T Item in m_Data)
            {
                Item.m_ListItemChecked = false;
            }
        }
    }
    /// <summary>
    /// In single-selection mode every item is cleared first. Example: if A is checked and tapped,
    /// bWasChecked is true, all items are cleared and the method returns, so nothing stays checked.
    /// Tapping B instead clears A and then toggles B to checked.
    /// </summary>
    protected virtual void SetCheck(T Item, T_SelectAll Mode)
    {
        if (!m_bModeMultiSelection)
        {
            bool bWasChecked = Item.m_ListItemChecked;
            // Goes through Item.SetCheck, so the counter drops for the item that was checked.
            OnSelectAll(T_SelectAll.DeselectAll);
            if (bWasChecked && Mode == T_SelectAll.ToggleAll)
            {
                return;
            }
        }
        Item.SetCheck(Mode);
    }
    protected override void Execute(T Item)
    {
        SetCheck(Item, T_SelectAll.ToggleAll);
    }
    protected override void InitContent(CStackLayout Parent)
    {
        base.InitContent(Parent);

        m_LabelCurrentSelections.UpdateText();
        Parent.Add(m_LabelCurrentSelections.GetMainView());
    }
    /// <summary>
    /// Applies the mode to each item through Item.SetCheck, so the counter and bindings follow.
    /// </summary>
    public void OnSelectAll(T_SelectAll Mode)
    {
        foreach (T Item in m_Data)
        {
            Item.SetCheck(Mode);
        }
    }


    public PageBaseWithProgress GetParent()
    {
        return m_Parent;
    }
    /// <summary>
    /// Uses an exact, case-sensitive comparison with each pending text.
    /// </summary>
    public bool IstInInitialerSelection(string Text)
    {
        if (m_InitialeSelection == null)
        {
            return false;
        }
        foreach (string Name in m_InitialeSelection)
        {
            if (Text.Equals(Name))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// While an initial selection is pending, the result is decided by text and the check flags are
    /// ignored.
    /// </summary>
    private bool IsChecked(T Item)
    {
        if (m_InitialeSelection == null)
        {
            return Item.m_ListItemChecked;
        }
        if (IstInInitialerSelection(Item.GetText()))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Because of IsChecked, this reflects a pending initial selection before UpdateUI applies it;
    /// those items may still carry sequence number 0.
    /// </summary>
    public List<T> GetSelectedItems()
    {
        List<T> Result = new List<T>();
        if (m_Data != null)
        {
            foreach (T EL in m_Data)
            {
                if (IsChecked(EL))
                {
                    Result.Add(EL);
                }
            }
            Result.Sort(CListViewItemForSelection.CompareLfdNrChecked);
        }
        return Result;
    }
    public virtual string GetEmptyDataFehlertext()
    {
        return "Bitte wählen Sie einen Eintrag";
    }
    /// <summary>
    /// Judges emptiness by the label's counter, not by scanning the items.
    /// </summary>
    public virtual CDialogSuccessResult HasData()
    {
        if (m_LabelCurrentSelections == null || m_LabelCurrentSelections.CurrentCount == 0)
        {
            return CDialogSuccessResult.Fehler(GetEmptyDataFehlertext());
        }
        return CDialogSuccessResult.OK(true, "");
    }
    // im InitFromSel muessen die angehakten Sachen in Array eingetragen werden:
    public void InitFromSel(IList<string> Array)
    {
        foreach (T Item in GetSelectedItems())
        {
            CListViewItemForSelection EL = (CListViewItemForSelection)Item;
            Array.Add(EL.GetText());
        }
    }
    public void SetInitialeSelection(IList<string>? _InitialeSelection)
    {
        m_InitialeSelection = _InitialeSelection;
    }
    /// <summary>
    /// Rebuilds the checks from scratch: clears the flags, zeroes the counter, then checks each
    /// pending text through SetCheck so every hit is counted once.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (m_Data != null)
        {
            DeselectAll();
        }
        m_LabelCurrentSelections.CurrentCount = 0;
        if (m_InitialeSelection != null && m_InitialeSelection.Count > 0 && m_Data != null)
        {
            int IndexFirstSel = -1;
            // For each pending text only the first item with an equal text is checked. Example:
            // pending "B","A" over data A,B,C checks B at index 1, then A at index 0, so
            // IndexFirstSel ends at 0. In single-selection mode each later SetCheck clears the
            // earlier check.
            foreach (string strSel in m_InitialeSelection)
            {
                bool InitialSelectionFound = false;
                int IndexCur = 0;
                foreach (T data in m_Data)
                {
                    if (data.GetText().Equals(strSel))
                    {
                        SetCheck(data, T_SelectAll.SelectAll);
                        InitialSelectionFound = true;
                        if (IndexFirstSel < 0)
                        {
                            IndexFirstSel = IndexCur;
                        }
                        else
                        {
                            IndexFirstSel = Math.Min(IndexFirstSel, IndexCur);
                        }
                        break;
                    }
                    IndexCur++;
                }
                OnInitialSelectionFound(strSel, InitialSelectionFound);
            }
            if (IndexFirstSel >= 0)
            {
                // The callback returns false, so it runs once after 500 ms and centres the
                // lowest-index checked item without animation.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    m_ListView.ScrollTo(m_Data[IndexFirstSel], Microsoft.Maui.Controls.ScrollToPosition.Center, false);
                    return false;
                });
            }
        }
        // Cleared so the initial selection is applied only on the first UpdateUI, and IsChecked
        // goes back to using the check flags.
        m_InitialeSelection = null;
    }
    /// <summary>
    /// By default, each text that matched no item is reported with a short toast.
    /// </summary>
    protected virtual void OnInitialSelectionFound(string strSel, bool InitialSelectionFound)
    {
        if (!InitialSelectionFound)
        {
            CNotificator.DoShowToast(strSel + " nicht gefunden", ToastNotificatorDuration.Short);
        }
    }
    public override void OnRestartAssistentEndlessMode()
    {
        base.OnRestartAssistentEndlessMode();
        // Clears through SetCheck so the counter returns to zero.
        OnSelectAll(T_SelectAll.DeselectAll);
    }
}

/************************************************************************************/

public abstract class CTabHeaderCtrlItem_ListViewMitSuche<T> : CTabHeaderCtrlItem_ListView<T> where T : IMatchSuchbegriff
{
    /// <summary>
    /// Created lazily by CreateListView and reused afterwards.
    /// </summary>
    public MFListViewMitSuche<T> m_MFListViewMitSuche;
    /// <summary>
    /// Copied into the list view only when it is first created; later changes do not reach it.
    /// </summary>
    public string? m_InitialerFilter;

    public CTabHeaderCtrlItem_ListViewMitSuche(string _Title, string _IconID = null) : base(_Title, _IconID)
    {
    }

    /// <summary>
    /// Routes the list view's overridable hooks back to the owning tab, so subclasses override the
    /// tab's methods instead of subclassing the list view.
    /// </summary>
    private class CTabMFListViewMitSuche : MFListViewMitSuche<T>
    {
        private CTabHeaderCtrlItem_ListViewMitSuche<T> m_Parent;

        public CTabMFListViewMitSuche(CTabHeaderCtrlItem_ListViewMitSuche<T> _Parent)
        {
            m_Parent = _Parent;
        }
        public CTabMFListViewMitSuche(CTabHeaderCtrlItem_ListViewMitSuche<T> _Parent, ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            m_Parent = _Parent;
        }

        protected override void AnwendenSortierung(List<T> Array, CancellationToken cancelToken)
        {
            m_Parent.AnwendenSortierung(Array, cancelToken);
        }

        protected override List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken)
        {
            return m_Parent.AnwendenZusatzfilter(Array, cancelToken);
        }

        protected override CSuchenContainer CreateSuchenContainer(CSuchenContainer.T_StarteSuche _StarteSuche)
        {
            // A null from the tab falls back to the list view's own default container.
            CSuchenContainer? Tmp = m_Parent.CreateSuchenContainer(_StarteSuche);
            if (Tmp != null)
            {
                return Tmp;
            }
            return base.CreateSuchenContainer(_StarteSuche);
        }
        protected override void Execute(T Item)
        {
            m_Parent.Execute(Item);
        }
    }

    private CLabel m_LblDatenstand;

    protected abstract IList<T> GetBaseDataArray();

    protected abstract CSuccessResult HabeDatenGeladen();

    protected virtual MFListViewMitSuche<T> CreateListViewMitSuche()
    {
        return new CTabMFListViewMitSuche(this);
    }

    /// <summary>
    /// Returns the same instance on every call after the first.
    /// </summary>
    protected override MFListView<T> CreateListView()
    {
        if (m_MFListViewMitSuche == null)
        {
            m_MFListViewMitSuche = CreateListViewMitSuche();
            m_MFListViewMitSuche.m_InitialerFilter = m_InitialerFilter;
        }
        return m_MFListViewMitSuche;
    }
    public void StarteSuche()
    {
        if (m_MFListViewMitSuche != null)
        {
            m_MFListViewMitSuche.StarteSuche();
        }
    }
    protected virtual string? GetInitialValue()
    {
        return null;
    }
    protected virtual void ClearInitialValue()
    {
    }
    protected virtual void AnwendenSortierung(List<T> Array, CancellationToken cancelToken)
    {
    }
    protected virtual List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken)
    {
        return Array;
    }
    protected virtual CSuchenContainer CreateSuchenContainer(CSuchenContainer.T_StarteSuche _StarteSuche)
    {
        return null;
    }
    protected override void InitContent(CStackLayout Content)
    {
        base.InitContent(Content);

        m_LblDatenstand = CCommon.CreateTextLabel("");
        Content.Add(m_LblDatenstand);
    }
    /// <summary>
    /// The initial value is read and cleared before the data is handed over, so an override of
    /// ClearInitialValue can make it apply only once.
    /// </summary>
    protected override void SetItemSource()
    {
        String? Initial = GetInitialValue();
        ClearInitialValue();
        m_ListView.SetGesamtArray(GetBaseDataArray(), Initial);
    }
    protected virtual string GetDatenstand()
    {
        return null;
    }
    /// <summary>
    /// On success, the data-date label is shown only when GetDatenstand returns non-blank text. On
    /// failure, the list is hidden and the label shows the error message in the warning colour.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        CSuccessResult Result = HabeDatenGeladen();
        if (CSuccessResult.Success(Result))
        {
            string Datenstand = GetDatenstand();
            if (String.IsNullOrWhiteSpace(Datenstand))
            {
                m_LblDatenstand.IsVisible = false;
            }
            else
            {
                m_LblDatenstand.IsVisible = true;
                m_LblDatenstand.Text = "Datenstand: " + Datenstand;
            }
            return;
        }
        m_ListView.SetVisible(false);
        m_LblDatenstand.Text = "Daten nicht geladen:\n" + CSuccessResult.GetFehlermeldung(Result);
        m_LblDatenstand.TextColor = MFColors.m_Warnung;
    }
    protected virtual void Execute(T Item)
    {
    }
    /// <summary>
    /// Re-runs the search after the base reload.
    /// </summary>
    public override void OnReload()
    {
        base.OnReload();
        this.StarteSuche();
    }
}

/************************************************************************************/

public abstract class CTabHeaderCtrlItem_StammdatenListView<T> : CTabHeaderCtrlItem_ListViewMitSuche<T> where T : IMatchSuchbegriff, ICompareItem
{
    protected IStammdatenBase? m_Stammdaten;
    protected CSuccessResult? m_ResultLadenStammdaten;

    public CTabHeaderCtrlItem_StammdatenListView(string _Title, string _IconID = null) : base(_Title, _IconID)
    {
    }

    protected abstract IStammdatenBase? GetStammdaten();

    public override bool NeedsDataProcessingInBackground()
    {
        return true;
    }
    /// <summary>
    /// Blocks on the loading task until it finishes, and a faulted task makes Wait throw. Loading
    /// happens only once, because m_Stammdaten stays set afterwards.
    /// </summary>
    public override void InitDataBk()
    {
        if (m_Stammdaten == null)
        {
            m_Stammdaten = GetStammdaten();
            Task<CSuccessResult> Task = m_Stammdaten.LadeStammdaten();
            Task.Wait();
            m_ResultLadenStammdaten = Task.Result;
        }
    }
    protected override CSuccessResult? HabeDatenGeladen()
    {
        return m_ResultLadenStammdaten;
    }
    /// <summary>
    /// Takes the data date from the master data only when loading succeeded; otherwise the base
    /// returns null.
    /// </summary>
    protected override string GetDatenstand()
    {
        if (CSuccessResult.Success(HabeDatenGeladen()))
        {
            return m_Stammdaten.GetDatenstand();
        }
        return base.GetDatenstand();
    }
}

/************************************************************************************/

public class CNewTreeViewNode_Strukturbaum : CNewTreeViewNode
{
    public CStrukturbaumItem m_StrukturbaumItem;
    /// <summary>
    /// Builds the node tree recursively, one node per CStrukturbaumItem, each labelled with its
    /// m_Bezeichnung.
    /// </summary>
    public CNewTreeViewNode_Strukturbaum(CStrukturbaumItem _StrukturbaumItem) : base(_StrukturbaumItem.m_Bezeichnung)
    {
        m_StrukturbaumItem = _StrukturbaumItem;
        foreach (CStrukturbaumItem Child in m_StrukturbaumItem.m_Children)
        {
            m_Children.Add(new CNewTreeViewNode_Strukturbaum(Child));
        }
    }
    public void InitBitArray(CBitArray ResultBitArray)
    {
        m_StrukturbaumItem.InitBitArray(ResultBitArray);
    }
    public bool Match(IItemMitStrukturbaum Item, CBitArray SelStrukturbaumBitArray)
    {
        return m_StrukturbaumItem.Match(Item, SelStrukturbaumBitArray);
    }
}

/************************************************************************************/

public class CTabHeaderCtrlItem_Strukturbaum : CTabHeaderCtrlItem
{
    protected CNewTreeView m_TreeView;
    public CStrukturbaum? m_Strukturbaum;
    public event EventHandler<CNewTreeViewNode_Strukturbaum>? OnSelChanged;

    public CTabHeaderCtrlItem_Strukturbaum() : base("Filter", "Filter.png")
    {
        m_TreeView = new CNewTreeView();
        m_TreeView.OnSelChanged += OnTreeViewSelChanged;
        m_Content = m_TreeView;
    }
    /// <summary>
    /// Passes null to listeners when nothing is selected or when the selected node is not a
    /// structure-tree node.
    /// </summary>
    private void OnTreeViewSelChanged(object sender, TreeViewItemSelChangedEventArgs e)
    {
        CNewTreeViewNode_Strukturbaum? NewVal = null;
        if (e.m_CurSel != null)
        {
            NewVal = e.m_CurSel.m_Node as CNewTreeViewNode_Strukturbaum;
        }
        OnSelChanged?.Invoke(this, NewVal);
    }
    public override bool NeedsDataProcessingInBackground()
    {
        return true;
    }
    /// <summary>
    /// Builds the expanded root from m_Strukturbaum.m_Gesamt only when a tree is set and the view
    /// has no nodes yet, so repeated calls add no duplicates.
    /// </summary>
    public override void InitDataBk()
    {
        if (m_Strukturbaum != null)
        {
            if (m_TreeView.m_Nodes.Count == 0)
            {
                CNewTreeViewNode_Strukturbaum HeadNode = new CNewTreeViewNode_Strukturbaum(m_Strukturbaum.m_Gesamt);
                HeadNode.m_bExpanded = true;
                m_TreeView.m_Nodes.Add(HeadNode);
            }
        }
    }
    /// <summary>
    /// Creates the items before initialising the UI; the base UpdateUI is not called.
    /// </summary>
    public override void UpdateUI()
    {
        m_TreeView.CreateItems();
        m_TreeView.InitUI();
    }
}
