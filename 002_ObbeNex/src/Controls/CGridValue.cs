/*
 * Adds views to grids in a way that recovers from add failures. TryAdd first attempts a plain add.
 * If that throws, it walks the view's tree with PrepareViewBevoreAddToLayout, disconnects every
 * platform handler it finds, and retries. If the retry also fails, it adds a text label naming the
 * view type instead. CNewGrid and CGrid route their Add methods through TryAdd.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{
    internal static class ReAddChildrenExtension
    {
        /// <summary>
        /// Type names already reported, so each unknown view type is traced and asserted only once
        /// per process.
        /// </summary>
        static List<string> m_UnbekannteViews = new();
        static public void PrepareViewBevoreAddToLayout(IList<IView> Views)
        {            
            foreach (IView child in Views)
            {
                if (child is View v)
                {
                    PrepareViewBevoreAddToLayout(v);
                }
            }
        }

        static public void PrepareViewBevoreAddToLayout(IList<View> Views)
        {
            foreach (View child in Views)
            {
                PrepareViewBevoreAddToLayout(child);
            }
        }

        /// <summary>
        /// Leaf view types that have no children to walk; only other types are reported as unknown.
        /// </summary>
        static bool IsSimpleView(View vw)
        {
            if (vw is Image) return true;
            if (vw is CLabel) return true;
            if (vw is Button) return true;
            if (vw is Entry) return true;
            if (vw is Editor) return true;
            if (vw is ActivityIndicator) return true;
            if (vw is ProgressBar) return true;
            if (vw is CollectionView) return true;
            if (vw is SkiaSharp.Views.Maui.Controls.SKCanvasView) return true;
            if (vw is CBoxView) return true;
            if (vw is WebView) return true;
            return false;
        }

        /// <summary>
        /// Recurses into the content of content views and the children of layouts first, then
        /// disconnects this view's own handler. Views that have never had a handler are left
        /// untouched.
        /// </summary>
        static public void PrepareViewBevoreAddToLayout(View vw)
        {             
            if (vw == null) return;

            if (vw is IContentView content)
            {
                PrepareViewBevoreAddToLayout(content.Content as View);
            }
            else if (vw is Layout layout)
            {
                PrepareViewBevoreAddToLayout(layout.Children);
            }
            else if (vw is Microsoft.Maui.Controls.Compatibility.Layout<View> expLayout)
            {
                PrepareViewBevoreAddToLayout(expLayout.Children);
            }
            else if (!IsSimpleView(vw))
            {
                // Make sure we know all cases to handle
                string TypeName = vw.GetType().Name;
                if (!m_UnbekannteViews.Contains(TypeName))
                {
                    m_UnbekannteViews.Add(TypeName);
                    CObject.TraceDebug("Unbekannter Typ in PrepareViewBevoreAddToLayout: {0}", TypeName);
                    CObject.ASSERT(false);
                }
            }
            
            if (vw.Handler == null)
            {
                // we didn't even get into a handler: This must be the first time we add this element
                return;
            }
            
            var elementHandler = vw.Handler as Microsoft.Maui.IElementHandler;
            elementHandler?.DisconnectHandler();
        }

        /// <summary>
        /// If adding the fallback label also throws, that exception goes to the caller.
        /// </summary>
        static public void TryAdd(View vw, Action<View> AddFct)
        {
            try
            {
                AddFct(vw);
                return;
            }
            catch (Exception ex)
            {
                CObject.TraceDebug(ex.Message);
                /// Try again after disconnecting the handler
            }

            PrepareViewBevoreAddToLayout(vw);
            try
            {
                AddFct(vw);
                return;
            }
            catch (Exception ex)
            {
                CObject.ASSERT(false);
                CObject.TraceDebug(ex.Message);
                /// At least, we don't only see an empty page. And we have a message which tells us which control caused this issue.
            }
            string MessageText = string.Format("Fehler beim Hinzufügen des Typs {0}", vw.GetType().Name);
            AddFct(Base.CCommon.CreateTextLabel(MessageText));
        }
    }

    public class CNewGrid : Grid
    {
        public CNewGrid()
        {
            this.BackgroundColor = MFColors.m_ColorWindowBackground;
        }

        /// <summary>
        /// left is the column and top is the row.
        /// </summary>
        public void Add(View vw, int left, int top)
        {
            ReAddChildrenExtension.TryAdd(vw, (View c) => { Microsoft.Maui.Controls.GridExtensions.Add(this, c, left, top); });
        }
        public void AddColumnDefinition(GridLength Length)
        {
            AddColumnDefinition(new ColumnDefinition(Length));
        }
        public void AddRowDefinition(GridLength Length)
        {
            AddRowDefinition(new RowDefinition(Length));
        }
    }
    
    /// <summary>
    /// A legacy compatibility grid with helpers for adding definitions and children. Its children
    /// are added through the same recovery path as CNewGrid.
    /// </summary>
    public class CGrid : Microsoft.Maui.Controls.Compatibility.Grid
    {
      
        public CGrid()
        {
        }

        public void Add(View vw, int left, int top)
        {
            /* If we reuse an "old" object, the events might be still there predending the object in another view.
             * Remove all events first before using this again.*/
            ReAddChildrenExtension.TryAdd(vw, (View c) => { Children.Add(c, left, top); });
        }
        public void AddColumnDefinition(GridLength Length)
        {
            AddColumnDefinition(new ColumnDefinition(Length));
        }
        public void AddRowDefinition(GridLength Length)
        {
            AddRowDefinition(new RowDefinition(Length));
        }

        public void AddColumnDefinition(ColumnDefinition Col)
        {
            ColumnDefinitions.Add(Col);
        }
        public void AddRowDefinition(RowDefinition Row)
        {
            RowDefinitions.Add(Row);
        }

        public int m_CountRowDefinitions
        {
            get
            {
                return RowDefinitions.Count;
            }
        }
        /// <summary>
        /// The assignment is skipped when the same RowDefinition instance is already at that index.
        /// An index out of range throws.
        /// </summary>
        public void SetRowDefinitionAt(int RowIndex, RowDefinition NewRowDefinition)
        {
            if (RowDefinitions[RowIndex] != NewRowDefinition)
            {
                RowDefinitions[RowIndex] = NewRowDefinition;
            }
        }
    }
}
