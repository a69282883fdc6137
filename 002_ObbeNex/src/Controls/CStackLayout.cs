/*
 * Imitates a stack layout on top of a grid. A vertical stack has one Star column and one row per
 * child, and a horizontal stack has one Star row and one column per child. Each child's row or
 * column size is chosen when the child is added. The wrapper forwards visibility, colors, layout
 * options, padding, margin and height to the grid, which callers place on a page through
 * GetMainView. Removing a child rebuilds the whole grid from the remaining children, so their
 * sizes are chosen again.
 */
using Microsoft.Maui.Controls.Compatibility;
using Color = Microsoft.Maui.Graphics.Color;

namespace ObbeNex.Controls
{
    internal class CStackLayoutView : CNewGrid
    {
        public CStackLayout m_Parent;
        public CStackLayoutView(CStackLayout _Parent) : base()
        {
            m_Parent = _Parent;
        }
    }
    public class CStackLayout
    {
        CStackLayoutView m_Grid;
        /// <summary>
        /// These alias the VisualElement and View properties, so SetBinding with them binds on the
        /// inner grid.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty = VisualElement.IsVisibleProperty;
        public static readonly BindableProperty BackgroundColorProperty = VisualElement.BackgroundColorProperty;
        public static readonly BindableProperty HorizontalOptionsProperty = View.HorizontalOptionsProperty;
        public StackOrientation _Orientation;
        /// <summary>
        /// Orientation must be set before the first child is added, because existing rows or
        /// columns would not match a new axis; a change after that trips the assertion.
        /// </summary>
        public StackOrientation Orientation
        {
            get { return _Orientation; }
            set
            {
                if (_Orientation != value)
                {
                    if(m_Grid.Children.Count > 0)
                    {
                        CObject.ASSERT(false);
                    }
                }
                _Orientation = value;
            }
        }
        public double Spacing
        {
            // Sets both spacings because only the one along the stack axis has an effect in a
            // single-column or single-row grid; the getter reads the column spacing.
            set { m_Grid.RowSpacing = m_Grid.ColumnSpacing = value; }
            get { return m_Grid.ColumnSpacing; }
        }
        public bool IsVisible 
        {
            get { return m_Grid.IsVisible; }
            set { m_Grid.IsVisible = value; }
        }
        public Color BackgroundColor 
        {
            get { return m_Grid.BackgroundColor; }
            set { m_Grid.BackgroundColor = value; }
        }
        public LayoutOptions HorizontalOptions 
        {
            get { return m_Grid.HorizontalOptions; }
            set { m_Grid.HorizontalOptions = value; }
        }
        public LayoutOptions VerticalOptions 
        {
            get { return m_Grid.VerticalOptions; }
            set { m_Grid.VerticalOptions = value; }
        }
        public Thickness Padding
        {
            get { return m_Grid.Padding; }
            set { m_Grid.Padding = value; }
        }
        public Thickness Margin
        {
            get { return m_Grid.Margin; }
            set { m_Grid.Margin = value; }
        }
        public double HeightRequest
        {
            get { return m_Grid.HeightRequest; }
            set { m_Grid.HeightRequest = value; }
        }
        public bool m_bEnableMultipleGridLengthStar = false;
        public CStackLayout()
        {
            m_Grid = new CStackLayoutView(this);
            m_Grid.BackgroundColor = ObbeNex.Base.MFColors.m_ColorWindowBackground;
        }
        public void Add(params View[] vwArray)
        {
            foreach(View vw in vwArray)
            {
                Add(vw, (GridLength?)null);
            }
        }
        /// <summary>
        /// Picks the size of a new row or column. An explicit length wins, a null or hidden view
        /// gets Auto, and a view that expands along the stack axis gets Star. For example, a label
        /// with HorizontalOptions CenterAndExpand in a vertical stack gets an Auto row, because
        /// only VerticalOptions is checked there. Visibility is read only at this point.
        /// </summary>
        GridLength GetGridLength(View vw, GridLength? gridLength)
        {
            if(gridLength != null)
            {
                return gridLength.Value;
            }
            else if (vw == null)
            {
                return GridLength.Auto;
            }
            else if (!vw.IsVisible)
            {
                return GridLength.Auto;
            }
            else if ((Orientation == StackOrientation.Vertical ? vw.VerticalOptions.Expands : vw.HorizontalOptions.Expands) == true)
            {
                return GridLength.Star;
            }
            return GridLength.Auto;
        }
        /// <summary>
        /// Only children that are Views are re-added; other IView entries are dropped.
        /// </summary>
        public void AddRange(IList<Microsoft.Maui.IView> Children)
        {
            foreach (var child in Children)
            {
                if (child is View vw)
                {
                    Add(vw, (GridLength?)null);
                }
            }
        }
        /// <summary>
        /// The single cross-axis column or row is created on the first add, and again after Clear.
        /// The grid's Count, read before the add, is the index of the new row or column, which
        /// keeps definitions and children paired.
        /// </summary>
        public void Add(View vw, GridLength? _gridLength)
        {
            if (Orientation == StackOrientation.Vertical)
            {
                if(m_Grid.ColumnDefinitions.Count == 0)
                {
                    m_Grid.AddColumnDefinition(GridLength.Star);
                }
            }
            else
            {
                if(m_Grid.RowDefinitions.Count == 0)
                {
                    m_Grid.AddRowDefinition(GridLength.Star);
                }
            }
            GridLength gridLength = GetGridLength(vw, _gridLength);
            if(Orientation == StackOrientation.Vertical)
            {
                m_Grid.AddRowDefinition(gridLength);
                m_Grid.Add(vw, 0, m_Grid.Count);
            }
            else
            {
                m_Grid.AddColumnDefinition(gridLength);
                m_Grid.Add(vw, m_Grid.Count, 0);
            }
        }
        /// <summary>
        /// Also removes the definitions, so the next Add starts from an empty grid.
        /// </summary>
        public void Clear()
        {
            m_Grid.Children.Clear(); 
            m_Grid.RowDefinitions.Clear();
            m_Grid.ColumnDefinitions.Clear();
        }
        public void RemoveAt(int Index)
        {
            CObject.ASSERT(false);
            // Works on a copy because Clear empties the live collection; re-adding recomputes
            // every size from the current visibility and options.
            var ChildrenCopy = new List<Microsoft.Maui.IView>(m_Grid.Children);
            ChildrenCopy.RemoveAt(Index);
            Clear();
            AddRange(ChildrenCopy);
        }
        public void Remove(View vw)
        {
            int Index = IndexOf(vw);
            if (Index >= 0)
                RemoveAt(Index);
        }

        public int IndexOf(View vw)
        {
            return m_Grid.Children.IndexOf(vw);
        }
        public View GetMainView()
        {
            return m_Grid;
        }
        public void SetBinding(BindableProperty targetProperty, string binding)
        {
            m_Grid.SetBinding(targetProperty, binding);
        }
        public int Count { get { return m_Grid.Count; } }
        /// <summary>
        /// Returns a new list holding only the children that are Views.
        /// </summary>
        public List<View> GetChildren()
        {
            List<View> rc = new List<View>();
            foreach(var child in m_Grid.Children)
            {
                if(child is View vw)
                {
                    rc.Add(vw);
                }
            }
            return rc;
        }
        public Microsoft.Maui.IView this[int Index] { get { return m_Grid.Children[Index]; } }
    }
}
