/*
 * Builds .NET MAUI DataTemplates whose factories create one small view per list item, bound by
 * property name to that item's BindingContext. The left/right text template lays out two
 * non-wrapping labels side by side in a one-row grid. Optional extra views can be placed in
 * columns before and after the labels, and the checkbox variant puts one such view first. Further
 * templates produce an icon-plus-label row and a single label that can be wrapped in a padded
 * container.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui.Controls;

namespace ObbeNex.DataTemplates
{
    public class DataTemplate_LText_RText
    {
        public static DataTemplate Create(string LTextName, GridLength LGridLength, string RTextName, GridLength RGridLength)
        {
            // The factory runs once per displayed item, so each item gets its own grid and labels.
            DataTemplate Result = new DataTemplate(() =>
            {
                return CreateGrid_LText_RText(LTextName, LGridLength, RTextName, RGridLength, null,null);
            });
            return Result;
        }

        public static CGrid CreateGrid_LText_RText(string LTextName, GridLength LGridLength, string RTextName, GridLength RGridLength,
                                IList<(View View, GridLength GridLength)>? InsertViewsBefore, IList<(View View, GridLength GridLength)>? InsertViewsAfter)
        {
            CLabel lText = MFViewCell.CreateTransparentLabel("");
            lText.LineBreakMode = LineBreakMode.NoWrap;
            // Binds by path to the item's property; an item without that property leaves the label
            // with its initial empty text.
            lText.SetBinding(Label.TextProperty, LTextName);

            CLabel RightLabel = MFViewCell.CreateTransparentLabel("");
            RightLabel.LineBreakMode = LineBreakMode.NoWrap;
            // Right-aligned so the right text sits at the end of its column.
            RightLabel.HorizontalTextAlignment = TextAlignment.End;
            RightLabel.SetBinding(Label.TextProperty, RTextName);

            var grid = new CGrid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, 
                                Children = { lText, RightLabel } };

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Columns are assigned left to right: leading views first, then the two labels, then
            // trailing views; e.g. one leading view puts it in column 0, the left label in 1 and
            // the right label in 2.
            int iCol = 0;
            if (InsertViewsBefore != null)
            {
                foreach (var item in InsertViewsBefore)
                {
                    // Each inserted view brings its own column width, and views are added in list
                    // order.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = item.GridLength });
                    grid.Add(item.View, iCol++, 0);
                }
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = LGridLength });
            grid.Add(lText, iCol++, 0);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = RGridLength });
            grid.Add(RightLabel, iCol++, 0);

            if (InsertViewsAfter != null)
            {
                foreach (var item in InsertViewsAfter)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = item.GridLength });
                    grid.Add(item.View, iCol++, 0);
                }
            }
            return grid;
        }
    }
    public class DataTemplate_LText_RText_MitCheckBox : DataTemplate_LText_RText
    {
        /// <summary>
        /// Hides the base Create with new, so which version runs depends on the class named in the
        /// call; this one adds an Auto-width checkbox column in front of the two labels.
        /// </summary>
        public static new DataTemplate Create(string LTextName, GridLength LGridLength, string RTextName, GridLength RGridLength)
        {
            DataTemplate Result = new DataTemplate(() =>
            {
                return CreateGrid_LText_RText(LTextName, LGridLength, RTextName, RGridLength,
                                        new List<(View View, GridLength GridLength)>() 
                                            { (DataTemplate_SimpleTextMitCheckBox.CreateCheckBox(), GridLength.Auto) }
                                        , null);
            });
            return Result;
        }
    }

    public class DataTemplate_ResIconAndText
    {
        public static DataTemplate Create(int IconSize, string BindingName_LabelText, string BindingName_IconResName, IValueConverter valConv)
        {
            DataTemplate Result = new DataTemplate(() =>
            {
                CLabel lbl = MFViewCell.CreateTransparentLabel("");
                lbl.SetBinding(Label.TextProperty, BindingName_LabelText);
                // The text color and the grid background come from item properties with fixed
                // names, m_TextColor and BkColor, whatever binding names are passed in.
                lbl.SetBinding(Label.TextColorProperty, "m_TextColor");
                Image image = new Image
                {
                    WidthRequest = IconSize,
                    HeightRequest = IconSize,
                    Aspect= Aspect.AspectFit
                };
                // The converter turns the bound resource name into an image source; the icon is
                // square at IconSize and scaled to fit.
                image.SetBinding(Image.SourceProperty, BindingName_IconResName, converter: valConv);

                // Spacing scales with the default control font size, e.g. 16 gives a column gap of
                // 8 and a row gap of 4.
                var grid = new CNewGrid
                {
                    BackgroundColor = Colors.Transparent,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    ColumnSpacing = CCommon.DefaultCtrlFontSize / 2,
                    RowSpacing = CCommon.DefaultCtrlFontSize / 4
                };
                grid.AddRowDefinition(GridLength.Auto);
                // Auto for the icon column and Star for the text, so the label takes the remaining
                // width.
                grid.AddColumnDefinition(GridLength.Auto);
                grid.AddColumnDefinition(GridLength.Star);

                grid.Add(image, 0, 0);
                grid.Add(lbl, 1, 0);
                grid.SetBinding(VisualElement.BackgroundColorProperty, "BkColor");

                return grid;
            });
            return Result;
        }
    }

    public class DataTemplate_SimpleText {
        /// <summary>
        /// Padding used by the overloads that take no explicit padding value.
        /// </summary>
        static int DefaultPadding = 2;
        static View CreateCell(System.Action<CLabel> SetBinding, int LabelPadding)
        {
            CLabel lbl = MFViewCell.CreateTransparentLabel("");
            SetBinding(lbl);

            View view = lbl;
            // A padding of zero or less returns the bare label; otherwise the label is wrapped in
            // a transparent ContentView that carries the padding on all sides.
            if (LabelPadding > 0)
            {
                var contentView = new ContentView();
                contentView.BackgroundColor = Colors.Transparent;
                contentView.Content = lbl;
                contentView.Padding = LabelPadding;
                view = contentView;
            }

            return view;
        }
        static View CreateCell(CLabel label)
        {
            return label;
        }
        /// <summary>
        /// All other Create overloads end here; the callback sets the label's bindings for each new
        /// cell.
        /// </summary>
        public static DataTemplate Create(System.Action<CLabel> SetBinding, int Padding)
        {
            DataTemplate Result = new DataTemplate(() =>
            {
                return CreateCell(SetBinding, Padding);
            });
            return Result;
        }
        public static DataTemplate Create(string Binding_LabelText)
        {
            return Create(Binding_LabelText, DefaultPadding);
        }
        public static DataTemplate Create(BindingBase Binding_LabelText)
        {
            return Create(Binding_LabelText,DefaultPadding);
        }

        public static DataTemplate Create(string Binding_LabelText, int Padding)
        {
            // The string and BindingBase overloads differ only in how the text binding is given.
            return Create((lbl) =>
            {
                lbl.SetBinding(Label.TextProperty, Binding_LabelText);
            }, Padding);
        }
        public static DataTemplate Create(BindingBase Binding_LabelText, int Padding)
        {
            return Create((lbl) =>
            {
                lbl.SetBinding(Label.TextProperty, Binding_LabelText);
            }, Padding);
        }
    }
}
