/*
 * Abstract base for one filter row: a title label in column 0 and content from the subclass in
 * column 1, both created on first use. AddRowDefinition takes the grid's current row count as this
 * filter's row index, so SetGrid must come first and CreateUI after it. ShowFilter hides a row by
 * swapping its row definition for one with height 0. Setting the changed flag to true notifies the
 * parent page when that page is a CFilterMainPage.
 */
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace ObbeNex.Base;

public abstract class CFilterItemView
{
    public String m_Title;
    public Boolean _bFilterChanged;

    public Boolean m_bFilterChanged
    {
        get { return _bFilterChanged; }
        set
        {
            _bFilterChanged = value;
            // Only a change to true notifies the page. Clearing the flag is silent.
            if (value && m_ParentPageBaseWithProgress is CFilterMainPage)
                (m_ParentPageBaseWithProgress as CFilterMainPage).OnFilterChanged();
        }
    }

    protected ObbeNex.Pages.PageBaseWithProgress m_ParentPageBaseWithProgress;

    private CGrid m_ParentGrid;

    public abstract View CreateContent();
    public abstract void SaveState();
    public abstract void ResetFromSavedState();
    public Int32 m_RowIndex;

    /// <summary>
    /// Each filter keeps its own pair of definitions and swaps between them, so hiding a row
    /// collapses it to height 0 instead of removing it.
    /// </summary>
    private RowDefinition m_RowDefinitionVisible = new RowDefinition() { Height = GridLength.Auto };
    private RowDefinition m_RowDefinitionInvisible = new RowDefinition() { Height = 0 };

    public CFilterItemView(ObbeNex.Pages.PageBaseWithProgress _Parent, String _Title)
    {
        m_Title = _Title;
        m_ParentPageBaseWithProgress = _Parent;
    }


    protected Color GetContentBkColor()
    {
        return MFColors.m_MenuBk;
    }

    protected Color GetContentTextColor()
    {
        return MFColors.m_MenuBtnText;
    }

    public void SetGrid(CGrid _Grid)
    {
        m_ParentGrid = _Grid;
    }

    public virtual void AddRowDefinition()
    {
        // The index is the row count before adding, so the third filter added gets row 2.
        m_RowIndex = m_ParentGrid.RowDefinitions.Count;
        m_ParentGrid.RowDefinitions.Add(m_RowDefinitionVisible);
    }

    static public void SetColDefinition(CGrid CGrid)
    {
        // Column 0 sizes itself to the labels, and column 1 takes the remaining width.
        CGrid.AddColumnDefinition(new ColumnDefinition() { Width = GridLength.Auto });
        CGrid.AddColumnDefinition(new ColumnDefinition() { Width = GridLength.Star });
    }

    /// <summary>
    /// This is virtual so a composite filter can add its sub-filters right after itself.
    /// </summary>
    public virtual void AddFilter(List<CFilterItemView> FilterArray)
    {
        FilterArray.Add(this);
    }


    View _Content;
    private View m_Content
    {
        // CreateContent runs only on first access, and later calls reuse the same view.
        get { if (_Content == null) { _Content = CreateContent(); } return _Content; }
    }

    CLabel _Label;

    private CLabel m_Label
    {
        get { if (_Label == null) { _Label = CCommon.CreateTextLabel(m_Title); } return _Label; }
    }

    /// <summary>
    /// The label and content are created here on first use and placed at this filter's row.
    /// </summary>
    public virtual void CreateUI()
    {
        m_ParentGrid.Add(m_Label, 0, this.m_RowIndex);
        m_ParentGrid.Add(m_Content, 1, this.m_RowIndex);
    }

    public virtual void ShowFilter(Boolean bShow)
    {
        // This uses the grid set by SetGrid and the index from AddRowDefinition, so it must not
        // run before both.
        m_Label.IsVisible= bShow;   
        m_Content.IsVisible = bShow;

        var rowDef = bShow ? m_RowDefinitionVisible : m_RowDefinitionInvisible;
        m_ParentGrid.SetRowDefinitionAt(m_RowIndex, rowDef);

    }

    public virtual void BuildFilter()
    {
    }


    public void SetNewPageParent(PageBaseWithProgress Page)
    {
        m_ParentPageBaseWithProgress = Page;
    }
}
