/*
 * Lays out a list of filter views as rows of a two-column grid inside a vertical scroll view.
 * Callers fill m_FilterArray and call InitDataBk so each filter can build its data. UpdateUI then
 * builds the layout once: it gives each filter the grid, adds one row per filter in list order,
 * adds the two columns and then creates each filter's cells. The changed flag, the page parent,
 * and saving and restoring state are all passed on to every filter.
 */
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace ObbeNex.Base;

public class CFilterItemGrid
{

    private CScrollView m_MainContent;

    public List<CFilterItemView> m_FilterArray = new List<CFilterItemView>();

    /// <summary>
    /// The constructor replaces this instance with a grid that fills the available space.
    /// </summary>
    CGrid m_Grid = new CGrid();

    public CFilterItemGrid()
    {
        m_Grid = new CGrid()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
        };

        
        m_MainContent = new CScrollView
        {
            Content= m_Grid,

            Orientation = ScrollOrientation.Vertical,

            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
        };
    }

    public View GetMainView()
    {
        return m_MainContent;
    }


    /// <summary>
    /// Returns true while the grid has no rows yet, that is, before the first UpdateUI has added
    /// them.
    /// </summary>
    public Boolean NeedsDataProcessingInBackgroundMain()
    {
        return m_Grid.m_CountRowDefinitions == 0;
    }



    public void InitDataBk()
    {
        foreach (var filter in m_FilterArray)
        {
            filter.BuildFilter();
        }
    }

    Boolean bFirstCallUpdateUI= true;
    public void UpdateUI()
    {
        // The flag makes later calls do nothing, so rows and cells are never added twice.
        if (bFirstCallUpdateUI)
        {
            bFirstCallUpdateUI = false;

            // All rows must exist before CreateUI places cells at each filter's m_RowIndex, which
            // is why this takes two loops.
            foreach (var filter in m_FilterArray)
            {
                filter.SetGrid(m_Grid);
                filter.AddRowDefinition();
            }

            CFilterItemView.SetColDefinition(m_Grid);

            foreach (var filter in m_FilterArray)
            {
                  filter.CreateUI();
            }



        }
    }

    public Boolean m_bFilterChanged
    {
        get
        {
            // True as soon as any one filter reports a change.
            foreach (var filter in m_FilterArray)
            {
                if (filter.m_bFilterChanged)
                    return true;
            }

            return false;
        }


        set
        {
            // Setting the flag to true also makes each filter notify a CFilterMainPage parent,
            // once per filter.
            foreach (var filter in m_FilterArray)
                filter.m_bFilterChanged = value;
        }
    }


    public void SetNewPageParent(PageBaseWithProgress Page)
    {
        foreach (var filter in m_FilterArray)
            filter.SetNewPageParent(Page);
    }

    public void SaveState()
    {
        foreach (var filter in m_FilterArray)
            filter.SaveState();
    }

    public void ResetFromSavedState()
    {
        foreach (var filter in m_FilterArray)
            filter.ResetFromSavedState();
    }
}
