/*
 * Provides list-row bases and DataTemplate factories for MAUI list views whose rows bind to
 * computed properties of the item. The single-label bases create a padded label bound to either
 * plain or formatted text, plus color, alignment and font attributes; each property reads a
 * virtual or abstract getter. The left/right base builds a grid with a checkbox and two labels
 * whose binding paths carry a Left or Right suffix. It passes checkbox changes back to the bound
 * item. Subclasses supply the content by overriding the getters.
 */
using ObbeNex.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace ObbeNex.Base
{
    public abstract class CSimpleListBaseEntry : CListViewItem
    {
        /// <summary>
        /// Binding path for the row text color, exposed so other code can bind to the same
        /// property.
        /// </summary>
        public static string PropertyName_ListViewItemTextColor = nameof(TxtColor);
        public delegate void T_InitTemplateLabel(CLabel lbl);

        public enum T_TextSrcMode
        {
            NormalString, FormattedText
        }

        /// <summary>
        /// Read-only wrappers around the virtual getters; the template labels bind to these names.
        /// </summary>
        public Color TxtColor => GetTextColor();
        public TextAlignment HorizontalTextAlignment => GetHorizontalTextAlignment();
        public FontAttributes FontAttr => GetFontAttributes();

        protected virtual TextAlignment GetHorizontalTextAlignment() { return TextAlignment.Start; }
        protected virtual FontAttributes GetFontAttributes() { return FontAttributes.None; }
        /// <summary>
        /// Each template invocation builds a fresh cell; when swipe items are given, they are
        /// attached to that cell.
        /// </summary>
        protected static DataTemplate CreateDataTemplate_H(LineBreakMode lbMode, T_InitTemplateLabel InitTemplateLabel, T_TextSrcMode TextSrcMode, SwipeItems ExecuteOptions = null)
        {
            return new DataTemplate(() =>
            {
                var ret = CreateCell(lbMode, InitTemplateLabel, TextSrcMode);
                if (ExecuteOptions != null)
                {
                    SwipeHelper.InitContextActions(ref ret, ExecuteOptions);
                }
                return ret;
            });
        }
        private static CLabel CreateLabel(LineBreakMode lbMode)
        {
            var lbl = MFViewCell.CreateTransparentLabel("");
            lbl.LineBreakMode = lbMode;
            return lbl;
        }
        /// <summary>
        /// The text binding targets m_FormattedText or m_Text depending on the mode, so the bound
        /// item must expose the property for the chosen mode.
        /// </summary>
        public static CLabel CreateLabelMitBindings(LineBreakMode lbMode, T_TextSrcMode TextSrcMode = T_TextSrcMode.NormalString)
        {
            CLabel lbl = CreateLabel(lbMode);

            if (TextSrcMode == T_TextSrcMode.FormattedText)
            {
                lbl.SetBinding(Label.FormattedTextProperty, nameof(CSimpleListEntry_FormatedText.m_FormattedText));
            }
            else
            {
                lbl.SetBinding(Label.TextProperty, nameof(CSimpleListEntry.m_Text));
            }

            lbl.SetBinding(Label.TextColorProperty, PropertyName_ListViewItemTextColor);
            lbl.SetBinding(Label.HorizontalTextAlignmentProperty, nameof(HorizontalTextAlignment));
            lbl.SetBinding(Label.FontAttributesProperty, nameof(FontAttr));
            return lbl;
        }
        static View CreateCell(LineBreakMode lbMode, T_InitTemplateLabel InitTemplateLabel, T_TextSrcMode TextSrcMode)
        {
            var lbl = CreateLabelMitBindings(lbMode, TextSrcMode);
            // Runs after the bindings are set, so the callback can adjust the label or replace its
            // bindings.
            InitTemplateLabel?.Invoke(lbl);

            // Wraps the label with 10 units of horizontal padding and none vertically.
            return new ContentView
            {
                Padding = new Thickness(10, 0),
                Content = lbl
            };
        }
    }
    public abstract class CSimpleListEntry : CSimpleListBaseEntry
    {
        protected abstract string GetText();
        public string m_Text => GetText();
        public static DataTemplate CreateDataTemplate(LineBreakMode lbMode = LineBreakMode.NoWrap, T_InitTemplateLabel InitTemplateLabel = null, SwipeItems ExecuteOptions = null)
        {
            return CreateDataTemplate_H(lbMode, InitTemplateLabel, T_TextSrcMode.NormalString, ExecuteOptions);
        }
    }
    public abstract class CSimpleListEntry_FormatedText : CSimpleListBaseEntry
    {
        protected abstract string GetText();

        /// <summary>
        /// A new CFormattedString is built on each read, with one span holding the text, its color
        /// and the decoration.
        /// </summary>
        public CFormattedString m_FormattedText => GetFormattedText();
        public TextDecorations m_TextDecoration => GetTextDecorations();

        protected virtual TextDecorations GetTextDecorations() { return TextDecorations.None; }
        public string GetSimpleText() { return GetText(); }
        protected CFormattedString GetFormattedText()
        {
            // The first append removes the empty placeholder span from this constructor, so the
            // result holds only the text span.
            var r = new CFormattedString("");
            r.AppendFormattedText(GetText(), m_TextColor, m_TextDecoration);
            return r;
        }

        /// <summary>
        /// Unlike CSimpleListEntry, this template takes no swipe items.
        /// </summary>
        public static DataTemplate CreateDataTemplate(LineBreakMode lbMode = LineBreakMode.NoWrap, T_InitTemplateLabel InitTemplateLabel = null)
        {
            return CreateDataTemplate_H(lbMode, InitTemplateLabel, T_TextSrcMode.FormattedText);
        }
    }
    public abstract class CSimpleListEntry_OneLineLeftRight : CListViewItem
    {
        public LineBreakMode m_LineBreakMode;
        protected abstract string GetTextLeft();
        protected abstract string GetTextRight();

        public string m_TextLeft => GetTextLeft();
        public string m_TextRight => GetTextRight();

        public LineBreakMode m_LineBreakModeLeft => GetLineBreakModeLeft();
        public LineBreakMode m_LineBreakModeRight => GetLineBreakModeRight();

        public Color TxtColorLeft => GetTxtColorLeft();
        public Color TxtColorRight => GetTxtColorRight();

        public FontAttributes FontAttrLeft => GetFontAttributesLeft();
        public FontAttributes FontAttrRight => GetFontAttributesRight();
        protected virtual Color GetTxtColorLeft() { return MFColors.m_ColorForeground; }
        protected virtual Color GetTxtColorRight() { return MFColors.m_ColorForeground; }

        protected virtual LineBreakMode GetLineBreakModeLeft() { return m_LineBreakMode; }
        protected virtual LineBreakMode GetLineBreakModeRight() { return m_LineBreakMode; }

        protected virtual FontAttributes GetFontAttributesLeft() { return FontAttributes.None; }
        protected virtual FontAttributes GetFontAttributesRight() { return FontAttributes.None; }

        /// <summary>
        /// Binding paths are the base names plus the suffix. For example, "m_Text" + "Left" gives
        /// m_TextLeft and "TxtColor" + "Right" gives TxtColorRight, which match this class's
        /// properties.
        /// </summary>
        static CLabel CreateLabel(TextAlignment align, string strBindingZusatz)
        {
            CLabel lbl = CCommon.CreateTextLabel("");

            lbl.VerticalOptions = LayoutOptions.FillAndExpand;
            lbl.HorizontalOptions = LayoutOptions.FillAndExpand;
            lbl.VerticalTextAlignment = TextAlignment.Center;
            // This default holds only until the binding to m_LineBreakModeLeft or
            // m_LineBreakModeRight supplies a value.
            lbl.LineBreakMode = LineBreakMode.NoWrap;
            lbl.HorizontalTextAlignment = align;
            lbl.SetBinding(Label.LineBreakModeProperty, nameof(m_LineBreakMode) + strBindingZusatz);
            lbl.SetBinding(Label.TextProperty, nameof(CSimpleListEntry.m_Text) + strBindingZusatz);
            lbl.SetBinding(Label.TextColorProperty, nameof(CSimpleListBaseEntry.TxtColor) + strBindingZusatz);
            lbl.SetBinding(Label.FontAttributesProperty, nameof(CSimpleListBaseEntry.FontAttr) + strBindingZusatz);

            return lbl;
        }
        static View CreateCell()
        {
            CLabel lblLeft = CreateLabel(TextAlignment.Start, "Left");
            CLabel lblRight = CreateLabel(TextAlignment.End, "Right");

            lblLeft.BackgroundColor = Colors.Transparent;
            lblRight.BackgroundColor = Colors.Transparent;

            int iCol = 0;

            CCheckBox CheckBox = new()
            {
                Color = MFColors.m_ColorForeground,
                BackgroundColor = Colors.Transparent,
                HeightRequest = 2 * CCommon.DefaultCtrlFontSize
            };
            // These bindings read getter-only properties, so checkbox state flows from item to
            // view; user changes reach the item through CheckedChanged instead.
            CheckBox.SetBinding(CCheckBox.IsCheckedProperty, nameof(m_bIsChecked));
            CheckBox.SetBinding(VisualElement.IsVisibleProperty, nameof(m_bIsCheckBoxVisible));
            CheckBox.SetBinding(VisualElement.IsEnabledProperty, nameof(m_bIsCheckBoxEnabled));
            CheckBox.CheckedChanged += (sender, e) =>
            {
                var chkb = sender as CCheckBox;
                if (chkb == null) { return; }
                // Only a binding context of this row type gets the change; any other context is
                // ignored.
                var data = chkb.BindingContext as CSimpleListEntry_OneLineLeftRight;
                if (data == null) { return; }
                data.OnCheckedChanged(e.Value);
            };

            CNewGrid grid = new CNewGrid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 4,
                RowSpacing = 4,
            };

            // One auto-height row with three columns: the checkbox and the right label are sized
            // to their content, and the left label takes the remaining width.
            grid.AddRowDefinition(GridLength.Auto);
            grid.AddColumnDefinition(GridLength.Auto);
            grid.Add(CheckBox, iCol++, 0);
            grid.AddColumnDefinition(GridLength.Star);
            grid.Add(lblLeft, iCol++, 0);
            grid.AddColumnDefinition(GridLength.Auto);
            grid.Add(lblRight, iCol++, 0);

            return grid;
        }
        public static DataTemplate CreateDataTemplate()
        {
            return new DataTemplate(() =>
            {
                return CreateCell();
            });
        }
        public bool m_bIsChecked { get { return GetIsChecked(); } }
        public bool m_bIsCheckBoxVisible { get { return GetIsCheckBoxVisible(); } }
        public bool m_bIsCheckBoxEnabled { get { return GetIsCheckBoxEnabled(); } }
        /// <summary>
        /// By default the checkbox is unchecked, hidden and disabled; subclasses opt in by
        /// overriding these.
        /// </summary>
        protected virtual bool GetIsChecked() { return false; }
        protected virtual bool GetIsCheckBoxVisible() { return false; }
        protected virtual bool GetIsCheckBoxEnabled() { return false; }
        /// <summary>
        /// Called with the new value when the row's checkbox changes; empty by default.
        /// </summary>
        protected virtual void OnCheckedChanged(bool bNewValue)
        {
        }
    }
}
