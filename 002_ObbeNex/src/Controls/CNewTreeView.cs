/*
 * Shows a tree as a flat list in which each visible node is one row, painted with SkiaSharp.
 * CNewTreeView turns the CNewTreeViewNode model into CNewTreeView_ViewItem rows, holds them in
 * m_ViewNodes as the ItemsSource, and on a tap selects the row and inserts or removes the rows of
 * its descendants. Each row's template is a CNewTreeViewCanvasView bound to its item. It draws
 * connector lines, the expand arrow, the highlight and the label from the item's indent and
 * sibling links. Call CreateItems before InitUI, because InitUI applies the initial selection
 * found while building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using ObbeNex.Base;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace ObbeNex.Controls
{
    internal class CNewTreeViewCanvasView : SKCanvasView
    {
        /// <summary>
        /// Receives the row's item through the "." binding in CreateDataTemplate; the painting code
        /// reads it back.
        /// </summary>
        public static readonly BindableProperty ViewItemProperty = BindableProperty.Create("ViewItem", typeof(CNewTreeView_ViewItem), typeof(CNewTreeViewCanvasView), null,
                                                                                           BindingMode.OneWay);
        public CNewTreeView_ViewItem m_ViewItem
        {
            set { SetValue(ViewItemProperty, value); }
            get { return (CNewTreeView_ViewItem)GetValue(ViewItemProperty); }
        }
        CNewTreeView m_TreeView;
        internal CNewTreeViewCanvasView(CNewTreeView _TreeView)
        {
            m_TreeView = _TreeView;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            this.PaintSurface += SkiaCtrl_PaintSurface;
        }
        /// <summary>
        /// Column Index is Width wide, shifted left by 1.1 widths so column 0 lies mostly
        /// off-canvas. For example, Width 20 and Index 2 give 40..60, shifted to 18..38.
        /// </summary>
        static SKRect CreateCompenentSKRect(int Index, double Width, float Height)
        {
            SKRect rc = new SKRect((float)(Index * Width), 0, (float)((Index + 1) * Width), Height);
            rc.Offset((float)(-1.1 * Width), 0);
            return rc;
        }
        private void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;
            // Pixels per layout unit, used to scale the stroke width and text size.
            double fScale = info.Height / (double)Height;
            m_TreeView.GetColor(out Color bkClr, out Color fgClr);

            canvas.Clear(bkClr.ToSKColor());

            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = fgClr.ToSKColor(),
                StrokeWidth = (float)(2 * fScale)
            };
            if (m_ViewItem is CNewTreeView_ViewItem ViewItem)
            {
                // info.Height is an integer, so this division truncates; a 41-pixel row gives
                // columns 20 wide.
                double fWidth = info.Height / 2;
                // Ancestors are ordered root first, so index i is the ancestor drawn at indent i.
                List<CNewTreeView_ViewItem> ParentNodes = new List<CNewTreeView_ViewItem>();
                for (CNewTreeView_ViewItem P = ViewItem.m_ParentNode; P != null; P = P.m_ParentNode)
                {
                    ParentNodes.Insert(0, P);
                }
                for (int i = 0; i <= ViewItem.m_nIndent - 1; i++)
                {
                    CNewTreeView_ViewItem Par = i < ParentNodes.Count ? ParentNodes[i] : null;
                    // A vertical pass-through line is drawn in column i only when that ancestor
                    // has a later sibling, so the line continues down to that sibling.
                    if (Par == null || Par.m_NextNode == null)
                        continue;
                    SKRect rc = CreateCompenentSKRect(i, fWidth, info.Height);
                    canvas.DrawLine(rc.Left + rc.Width / 2, rc.Top,
                                    rc.Left + rc.Width / 2, rc.Bottom,
                                    paint);
                }

                SKRect rc1 = CreateCompenentSKRect(ViewItem.m_nIndent, fWidth, info.Height);
                float fX = rc1.Left + rc1.Width / 2;
                float fY = rc1.Top + rc1.Height / 2;
                // The upper half of the connector joins the row to a previous sibling or to its
                // parent. The lower half joins it to the next sibling.
                if (ViewItem.m_PrevNode != null || ViewItem.m_ParentNode != null)
                {
                    canvas.DrawLine(fX, rc1.Top, fX, fY, paint);
                }
                if (ViewItem.m_NextNode != null)
                {
                    canvas.DrawLine(fX, fY, fX, rc1.Bottom, paint);
                }
                // Root-level rows draw the horizontal stub across the full column; deeper rows
                // draw it only from the center to the right.
                if (ViewItem.m_nIndent == 0)
                {
                    canvas.DrawLine(rc1.Left, fY, rc1.Right, fY, paint);
                }
                else
                    canvas.DrawLine(fX, fY, rc1.Right, fY, paint);

                SKRect rc2 = CreateCompenentSKRect(ViewItem.m_nIndent + 1, fWidth, info.Height);
                // Only nodes with children get an arrow. Inflate with negative values shrinks each
                // side by a third, leaving the middle third, which is then made a centered square.
                if (ViewItem.m_Node.m_Children.Count > 0)
                {
                    rc2.Inflate(-rc2.Width / 3, -rc2.Height / 3);
                    float fSize = Math.Min(rc2.Width, rc2.Height);
                    SKPoint Center = new SKPoint(rc2.Left + rc2.Width / 2, rc2.Top + rc2.Height / 2);
                    rc2 = new SKRect(Center.X - fSize / 2, Center.Y - fSize / 2,
                                     Center.X + fSize / 2, Center.Y + fSize / 2);
                    SKPoint[] points = new SKPoint[3];
                    points[0] = new SKPoint(rc2.Left, rc2.Top);
                    // Expanded nodes get a downward triangle (top-left, bottom-middle, top-right).
                    // Collapsed nodes get a triangle pointing right.
                    if (ViewItem.m_Node.m_bExpanded)
                    {
                        points[1] = new SKPoint(rc2.Left + rc2.Width / 2, rc2.Bottom);
                        points[2] = new SKPoint(rc2.Right, rc2.Top);
                    }
                    else
                    {
                        points[1] = new SKPoint(rc2.Right, rc2.Top + rc2.Height / 2);
                        points[2] = new SKPoint(rc2.Left, rc2.Bottom);
                    }
                    SKPath skiaPath = new SKPath();
                    skiaPath.AddPoly(points, true);
                    SKPaint pSel = new SKPaint
                    {
                        Style = SKPaintStyle.Stroke,
                        Color = m_TreeView.GetBkSelColor().ToSKColor(),
                        StrokeWidth = paint.StrokeWidth
                    };
                    SKPaint pSelFull = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        Color = m_TreeView.GetBkSelColor().ToSKColor(),
                        StrokeWidth = paint.StrokeWidth
                    };
                    // The triangle is stroked and then filled in the selection color, so it
                    // appears solid with the outline's thickness.
                    canvas.DrawPath(skiaPath, pSel);
                    canvas.DrawPath(skiaPath, pSelFull);
                }
                else
                {
                    // Leaf rows get a short horizontal line through two thirds of the arrow column
                    // instead of an arrow.
                    fY = rc2.Top + rc2.Height / 2;
                    canvas.DrawLine(rc2.Left, fY, rc2.Right - rc2.Width / 3, fY, paint);
                }

                SKRect rc3 = CreateCompenentSKRect(ViewItem.m_nIndent + 2, fWidth, info.Height);
                // The text area starts a sixth of a column left of its column and reaches the full
                // canvas width. Its background is blue only when the item is selected.
                rc3.Left -= (float)(fWidth / 6);
                rc3.Right = info.Width;
                SKPaint paintBk = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = ViewItem.BkColor.ToSKColor()
                };
                canvas.DrawRect(rc3, paintBk);
                SKPaint paintText = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = fgClr.ToSKColor(),
                    TextSize = (float)(m_TreeView.GetHeight() * fScale),
                    IsAntialias = true
                };
                // The baseline sits half a text height below the vertical center, which roughly
                // centers the glyphs.
                canvas.DrawText(ViewItem.m_Text,
                                rc3.Left, rc3.Top + rc3.Height / 2 + paintText.TextSize / 2,
                                paintText);
            }
        }
    }
    /// <summary>
    /// Carries both the previous and the new selection; either may be null.
    /// </summary>
    public class TreeViewItemSelChangedEventArgs : EventArgs
    {
        public CNewTreeView_ViewItem m_PrevSel;
        public CNewTreeView_ViewItem m_CurSel;
        public TreeViewItemSelChangedEventArgs(CNewTreeView_ViewItem _PrevSel,
                                               CNewTreeView_ViewItem _CurSel)
        {
            m_PrevSel = _PrevSel;
            m_CurSel = _CurSel;
        }
    }
    public class CTreeView_List_ViewItems : CObservableCollection<CNewTreeView_ViewItem>
    {
        public CTreeView_List_ViewItems() : base()
        {
        }
    }
    /// <summary>
    /// A list view whose items are the currently visible tree rows in display order. m_Nodes holds
    /// the root model nodes, and m_ViewNodes the flat row list that is bound as ItemsSource.
    /// </summary>
    public class CNewTreeView : MFListView<CNewTreeView_ViewItem>
    {
        public List<CNewTreeViewNode> m_Nodes = new List<CNewTreeViewNode>();
        public CTreeView_List_ViewItems m_ViewNodes = new CTreeView_List_ViewItems();
        /// <summary>
        /// Set during CreateItems to the row of the last node marked m_bInitialSelect.
        /// </summary>
        public CNewTreeView_ViewItem m_InitialSelection = null;
        public event EventHandler<TreeViewItemSelChangedEventArgs> OnSelChanged;
        public CNewTreeView_ViewItem m_SelectedItem = null;
        public CNewTreeView()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            this.ItemTapped += OnItemTapped;
        }
        /// <summary>
        /// A tap first selects the row and then toggles it; ToggleExpand relies on m_SelectedItem
        /// already being the tapped row.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            CNewTreeView_ViewItem ViewItem = e.Item as CNewTreeView_ViewItem;
            SelectItem(ViewItem);
            ToggleExpand(ViewItem); 
        }
        /// <summary>
        /// OnSelChanged fires before the new item is flagged as selected, and only if the selection
        /// actually changed and bCallOnSelChanged is true. Passing null clears the selection.
        /// </summary>
        public void SelectItem(CNewTreeView_ViewItem NewSel, bool bCallOnSelChanged = true)
        {
            CNewTreeView_ViewItem Prev = m_SelectedItem;
            if (m_SelectedItem != null)
            {
                m_SelectedItem.ItemIsSelected = false;
            }
            m_SelectedItem = NewSel;
            if (bCallOnSelChanged && Prev != NewSel)
            { OnSelChanged?.Invoke(this, new TreeViewItemSelChangedEventArgs(Prev, NewSel)); }
            if (m_SelectedItem != null)
                m_SelectedItem.ItemIsSelected = true; 
        }
        /// <summary>
        /// Acts on m_SelectedItem, not on the argument; rows without children are not toggled.
        /// </summary>
        protected virtual void ToggleExpand(CNewTreeView_ViewItem NewSel)
        {
            if (m_SelectedItem != null && m_SelectedItem.m_Node.m_Children.Count > 0)
            {
                m_SelectedItem.m_Node.m_bExpanded = !m_SelectedItem.m_Node.m_bExpanded;
                int nimdex = m_ViewNodes.IndexOf(m_SelectedItem);
                if (m_SelectedItem.m_Node.m_bExpanded)
                {
                    List<CNewTreeView_ViewItem> Children = new List<CNewTreeView_ViewItem>();
                    // The new rows are built at indent + 1 with this row as parent. Children that
                    // are themselves already expanded bring their own subtrees too.
                    CreateItems(Children, m_SelectedItem.m_nIndent+1, m_SelectedItem, m_SelectedItem.m_Node.m_Children);
                    m_ViewNodes.InsertRange(nimdex + 1, Children);
                }
                else
                {
                    // Removes the rows after this one whose indent is deeper, which is exactly its
                    // visible subtree, since rows are in depth-first order.
                    m_ViewNodes.RemoveRangeWhile(nimdex + 1, ViewItem => ViewItem.m_nIndent > m_SelectedItem.m_nIndent);
                }
            }
        }
        public virtual CNewTreeView_ViewItem CreateNewItem(int _nIndent,
                                                           CNewTreeView_ViewItem _ParentNode,
                                                           CNewTreeViewNode _PrevNode,
                                                           CNewTreeViewNode _Node,
                                                           CNewTreeViewNode _NextNode)
        {
            return new CNewTreeView_ViewItem(this, _nIndent, _ParentNode, _PrevNode, _Node, _NextNode);
        }
        /// <summary>
        /// Adds rows in depth-first order, recursing only into expanded nodes. Each row records its
        /// neighbouring sibling nodes, which the painter uses for connector lines.
        /// </summary>
        private void CreateItems(IList<CNewTreeView_ViewItem> ViewNodes, int nIndent,
                                 CNewTreeView_ViewItem ParentNode,
                                 List<CNewTreeViewNode> Nodes)
        {
            CNewTreeViewNode Prev = null;
            for (int i = 0; i < Nodes.Count; i++)
            {
                CNewTreeViewNode node = Nodes[i];
                CNewTreeViewNode next = i < Nodes.Count - 1 ? Nodes[i + 1] : null; 

                CNewTreeView_ViewItem ViewItem = new CNewTreeView_ViewItem(this, nIndent, ParentNode, Prev, node, next);
                if (node.m_bInitialSelect)
                    m_InitialSelection = ViewItem;
                ViewNodes.Add(ViewItem);
                if (node.m_Children.Count > 0 && node.m_bExpanded)
                {
                    CreateItems(ViewNodes, nIndent + 1, ViewItem, node.m_Children);
                }
                Prev = node;
            }
        }
        /// <summary>
        /// Adds a tap recognizer that, if IsCurrentlyEnabled is null or returns true, plays the
        /// press animation and then runs execute.
        /// </summary>
        public static void AddTapGesture(View vw, Action execute, Func<bool> IsCurrentlyEnabled = null) 
       {
            vw.GestureRecognizers.Add(CreateTapGesture(vw, execute, IsCurrentlyEnabled));
        }
        public static TapGestureRecognizer CreateTapGesture(View vw, Action execute, Func<bool> IsCurrentlyEnabled = null)
        {
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Command = new Command(async () =>
            {
                if (IsCurrentlyEnabled == null || IsCurrentlyEnabled.Invoke())
                {
                    await ShowPress(vw);
                    execute?.Invoke();
                }
            });
            return tap;
        }
        /// <summary>
        /// Shrinks the view to 80% around its near-center in 50 ms, holds for 100 ms and restores
        /// it in 50 ms, about 200 ms in total before the action runs.
        /// </summary>
        public static async Task ShowPress(View vw)
        {
            vw.AnchorX = 0.48;
            vw.AnchorY = 0.48;
            await vw.ScaleTo(0.8, 50, Easing.Linear);
            await Task.Delay(100);
            await vw.ScaleTo(1, 50, Easing.Linear);
        }
        public DataTemplate CreateDataTemplate()
        {
            return new DataTemplate(() =>
            {
                CNewTreeViewCanvasView cv = new CNewTreeViewCanvasView(this)
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    HeightRequest = 2 * ObbeNex.Base.CCommon.DefaultCtrlFontSize
                };
                // The whole item becomes the canvas's ViewItem, and its ItemIsSelected value is
                // bound through the same property key.
                cv.SetBinding(CNewTreeViewCanvasView.ViewItemProperty, ".");
                cv.SetBinding(CNewTreeView_ViewItem.ItemIsSelectedProperty, "ItemIsSelected"); // 'BindingContext' ist das ViewItem
                return cv;
            });
        }
        /// <summary>
        /// Appends the rows for all roots to m_ViewNodes and binds it. The template is assigned
        /// first, so rows render with the canvas view.
        /// </summary>
        public void CreateItems()    // Erzeugt zuerst die ViewItems und weist die der View zu
        {
            ItemTemplate = CreateDataTemplate;
            List<CNewTreeView_ViewItem> ViewNodes = new List<CNewTreeView_ViewItem>();
            CreateItems(ViewNodes, 0, null, m_Nodes);
            m_ViewNodes.InsertRange(0, ViewNodes);
            ItemsSource = m_ViewNodes;
        }
        /// <summary>
        /// Selects the initial row without raising OnSelChanged; a null initial selection simply
        /// clears the selection.
        /// </summary>
        public void InitUI()
        {
            SelectItem(m_InitialSelection, false); 
        }
        public CLabel CreateLabel(string Text)
        {
            return ObbeNex.Base.CCommon.CreateTextLabel(Text);
        }
        /// <summary>
        /// The font height in layout units; the painter multiplies it by the pixel scale for its
        /// text size.
        /// </summary>
        public double GetHeight()
        {
            return ObbeNex.Base.CCommon.DefaultCtrlFontSize;
        }
        public void GetColor(out Color bkClr, out Color fgClr)
        {
            bkClr = MFColors.m_ColorWindowBackground;
            fgClr = MFColors.m_ColorForeground;
        }
        public Color GetBkSelColor()
        {
            return MFColors.m_MFBlau;
        }
    }
}
