/*
 * Shows summary figures of the time items as a table with thin gray grid lines. InitDataBk resets
 * a CUeberblickArrayZeitBase supplied by the subclass and feeds it every item of the full array
 * that passes the parent view's filter. UpdateUI then rebuilds the grid from that array's row
 * count, column count, values and bold flags. On reload the array is filled on a worker task and
 * the grid is rebuilt on the main thread, so the array is written in the background and read on
 * the UI thread. Both the array and the grid are created lazily on first access.
 */
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;
using System.Threading.Tasks;
using static ObbeNex.Base.MFColors;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    public abstract class CTabHeaderCtrlItem_BaseZeitUeberblick : CTabHeaderCtrlItem_BaseZeitInfo
    {
       
        private CUeberblickArrayZeitBase _UeberblickArray;
        /// <summary>
        /// Created on first use through the abstract factory, so the subclass decides the rows and
        /// columns.
        /// </summary>
        private CUeberblickArrayZeitBase m_UeberblickArray
        {
            get
            {
                if (_UeberblickArray == null)
                {
                    _UeberblickArray = CreateZeitUeberblickArray();
                }

                return _UeberblickArray;
            }
        }

        protected abstract CUeberblickArrayZeitBase CreateZeitUeberblickArray();

        public CTabHeaderCtrlItem_BaseZeitUeberblick(CZeitBaseView _Parent)
            : base(_Parent, "Überblick", "uebersicht.png")
        {
            
        }

        private CGrid _DataContent;
        /// <summary>
        /// Created on first use and then kept, so the scroll view and every UpdateUI call work on
        /// the same grid.
        /// </summary>
        private CGrid m_DataContent
        {
            get
            {
                if (_DataContent == null)
                {
                    _DataContent = new CGrid
                    {
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                    };
                }
                return _DataContent;
            }
        }

        protected override View CreateMainContent()
        {
            // Scrolls in both directions because the table can be wider and taller than the
            // screen.
            CScrollView ScrollView = new CScrollView
            {
                Content = m_DataContent,
                Orientation = ScrollOrientation.Both,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            return ScrollView;
        }

        public override void OnReload()
        {
            base.OnReload();
            // The data pass runs off the main thread, and only the grid rebuild is posted back,
            // because UI elements must be changed on the main thread.
            Task.Run(() =>
            {
                InitDataBk();
                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateUI();
                });
            });
        }

        public override void InitDataBk()
        {
            // Reset comes first so that a reload does not add items on top of the previous totals.
            m_UeberblickArray.Reset();
            foreach (XmlElementZeitItemBase Item in GetGesamtArray())
            {
                if (m_Parent.MatchtZusatzfilter(Item))
                {
                    m_UeberblickArray.Add(Item.m_XmlStundenart.Value, Item.m_XmlIstNeuZWG.Value,
                     Item.GetNettoZeitCSpanne(), Item.GetDatum());
                }
            }
        }

        public override void UpdateUI()
        {
            int iRowCount = m_UeberblickArray.GetRowCount();
            int iColumnCount = m_UeberblickArray.GetColumnCount();
            m_DataContent.RowDefinitions.Clear();
            // Even row indices hold the 1-pixel separator lines at Auto height, and odd ones hold
            // the data rows. For 3 data rows that gives 7 definitions, with data in rows 1, 3 and
            // 5.
            for (int i = 0; i < 2 * iRowCount + 1; i++)
            {
                m_DataContent.RowDefinitions.Add(new RowDefinition
                {
                    Height = i % 2 == 0 ? GridLength.Auto : 2 * CCommon.DefaultCtrlFontSize
                });
            }
           // Existing definitions and children added by an earlier call are removed here.
           m_DataContent.Children.Clear();
           m_DataContent.ColumnDefinitions.Clear();
            // Columns follow the same scheme, all at Auto width, so each column is as wide as its
            // widest label.
            for (int i = 0; i < 2 * iColumnCount + 1; i++)
            {
                m_DataContent.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });
            }

            for (int Row = 0; Row < iRowCount; Row++)
            {
                for (int Col = 0; Col < iColumnCount; Col++)
                {
                    // Each cell is a label with a 4-pixel box of the same color on each side,
                    // which gives it colored horizontal padding.
                    CStackLayout Ctrl = new CStackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(0),
                        Spacing = 0,
                    };
                    Ctrl.Add(
                        new CBoxView
                        {
                            BackgroundColor = GetRowColBkColor(Row, Col),
                            WidthRequest = 4
                        },
                        CreateRowColDataLabel( Row, Col),
                        new CBoxView
                        {
                            BackgroundColor = GetRowColBkColor(Row, Col),
                            WidthRequest = 4
                        }
                    );
                    // Add takes the column before the row, so the cell at Row 0, Col 2 goes to
                    // grid column 5, row 1.
                    m_DataContent.Add(Ctrl.GetMainView(), 2 * Col + 1, 2 * Row + 1);
                }
            }

            Microsoft.Maui.Graphics.Color LightGray = Microsoft.Maui.Graphics.Colors.LightGray;
            // Looping to Row <= iRowCount draws one more line than there are data rows, which
            // closes the table at top and bottom. Each line spans all columns.
            for (int Row = 0; Row <= iRowCount; Row++)
            {
                View View = new CBoxView
                {
                    BackgroundColor = LightGray,
                    HeightRequest = 1
                };
                m_DataContent.Add(View, 0, 2 * Row);
                Microsoft.Maui.Controls.Compatibility.Grid.SetColumnSpan(View, 2 * iColumnCount + 1);
            }
            // Vertical lines go in the even columns and span all rows.
            for (int Col = 0; Col <= iColumnCount; Col++)
            {
                View View = new CBoxView
                {
                    BackgroundColor = LightGray,
                    WidthRequest = 1
                };
                m_DataContent.Add(View, 2 * Col, 0);
                Microsoft.Maui.Controls.Compatibility.Grid.SetRowSpan(View, 2 * iRowCount + 1);
            }
        }

        /// <summary>
        /// Cells that the array marks as bold use the menu background; all other cells use the
        /// window background.
        /// </summary>
        Microsoft.Maui.Graphics.Color GetRowColBkColor(int Row, int Col)
        {
            if (m_UeberblickArray.ShowRowColBold(Row, Col))
            {
                return m_MenuBk;
            }
            else
            {
                return m_ColorWindowBackground;
            }
        }
        CLabel CreateRowColDataLabel(int Row, int Col)
        {
            CLabel Label = CCommon.CreateTextLabel(m_UeberblickArray.GetRowColValue(Row, Col));
            // Turning off wrapping keeps each value on one line, so the Auto-width column grows to
            // fit it.
            Label.LineBreakMode = LineBreakMode.NoWrap;
            Label.VerticalOptions = LayoutOptions.FillAndExpand;
            Label.HorizontalOptions = LayoutOptions.FillAndExpand;
            Label.VerticalTextAlignment = TextAlignment.Center;
            Label.BackgroundColor = GetRowColBkColor(Row, Col);
            if (m_UeberblickArray.ShowRowColBold(Row, Col))
            {
                Label.TextColor = m_MenuBtnText;
                Label.FontAttributes = FontAttributes.Bold;
                Label.HorizontalTextAlignment = TextAlignment.Center;
            }
            else
            {
                Label.HorizontalTextAlignment = TextAlignment.End;
            }
            return Label;
        }
    }
}
