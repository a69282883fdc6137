/*
 * Stacks a list of CFrameContent sections in a single-column grid, one row per section. The grid
 * is optionally wrapped in a scroll view, and GetMainView returns whichever is outermost.
 * UpdateContent rebuilds all rows from a new list and can be called again after construction. A
 * static helper formats money values into action list items.
 */
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{
    public class CFrameContentGrid
    {
        public List<CFrameContent> m_LastContent;
        CGrid m_Grid;
        CScrollView m_ScrollView;
        PageBaseWithProgress m_ParentContentPage;
        bool m_bUseCScrollViewAsParent;
        public CFrameContentGrid(PageBaseWithProgress _ParentContentPage, List<CFrameContent> _LastContent, bool _bUseCScrollViewAsParent = true)
        {
            m_ParentContentPage = _ParentContentPage;
            // This must be set before UpdateContent runs below, because row heights depend on it.
            m_bUseCScrollViewAsParent= _bUseCScrollViewAsParent;

            m_Grid = new CGrid();
            {
                m_Grid.AddColumnDefinition(new ColumnDefinition { Width = Microsoft.Maui.GridLength.Star });
 
                UpdateContent(_LastContent);
            }

            // With a scroll view the grid can grow past the screen. Without one, the grid itself
            // fills the available height.
            if (m_bUseCScrollViewAsParent)
            {
                m_ScrollView = new CScrollView()
                {
                    Content = m_Grid,
                    VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand
                };
            }
            else
            {
                m_Grid.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
            }
        }

        /// <summary>
        /// Replaces all rows and children. A null list becomes an empty one, and an empty list gets
        /// a single placeholder text section, so the grid never has zero rows. The placeholder is
        /// added to the caller's list object.
        /// </summary>
        public void UpdateContent(List<CFrameContent> _LastContent)
        {
            m_LastContent = _LastContent;
            if (m_LastContent == null)
            {
                m_LastContent = new List<CFrameContent>();
            }

            if (m_LastContent.Count == 0)
            {
                m_LastContent.Add(new CFrameContent_SimpleText(m_ParentContentPage, "", "Keine Daten zum Anzeigen"));
            }

            m_Grid.RowDefinitions.Clear();
            m_Grid.Children.Clear();

            for (int dialogsection = 0; dialogsection < m_LastContent.Count; dialogsection++)
            {
                // Auto rows size to each section's content inside the scroll view. Star rows share
                // the height equally, so with three sections and no scroll view each gets a third.
                m_Grid.RowDefinitions.Add(
                    new RowDefinition
                    {
                        Height = m_bUseCScrollViewAsParent ? Microsoft.Maui.GridLength.Auto : Microsoft.Maui.GridLength.Star
                    });

                View MainView = m_LastContent[dialogsection].CreateMainView();
                m_Grid.Add(MainView, 0, dialogsection);
            } 
        }

        public View GetMainView()
        {
            if (!m_bUseCScrollViewAsParent)
            {
                return m_Grid;
            }
            else return m_ScrollView;
        }

        /// <summary>
        /// Values with magnitude below 0.0001 count as zero and give an item with empty value text.
        /// For example, 0.00005 shows nothing, while 12.5 is shown with 2 decimals followed by the
        /// currency string.
        /// </summary>
        public static void AddContentWert(List<CFrameContent_ActionListItem> SubContent, string Title, double Wert, string Waehrung)
        {
            string WertS = "";
            if (Math.Abs(Wert) >= 0.0001)
            {
                WertS = Base.CCommon.FormatLocale(Wert, 2) + " " + Waehrung;
            }
            SubContent.Add(new CFrameContent_ActionListItem(Title, WertS));
        }
    }
}
