/*
 * Holds a table as a list of columns, each a list of cells, and draws it on a SkiaSharp canvas.
 * CTabellenSpalte creates cells that take on the column's alignment; its constructor adds the
 * header rows in bold. CTabelleItem keeps the text, style, span and the geometry computed during
 * layout. On each paint, CTableCanvas derives row height, padding, font size and line width from
 * the surface height and row count. It then runs CalcTableLayout, shrinking the font and repeating
 * while a fill-view table is too wide, and DrawTabelle paints backgrounds and text first and all
 * borders afterwards.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObbeNex.Tabelle
{
    /// <summary>
    /// One table cell: its text, formatting and column span, plus the measured and placed geometry
    /// that CTableCanvas.CalcTableLayout fills in.
    /// </summary>
    public class CTabelleItem
    {
        public T_TableTextAusrichtung m_Ausrichtung;

        public string m_Text = "";

        /// <summary>
        /// When non-empty, this text is measured instead of m_Text, so a cell can reserve width for
        /// a longer text than it shows.
        /// </summary>
        public string m_TempTextFuerBreite = "";

        public bool m_bFehler = false;

        public bool m_bBold = false;

        public Microsoft.Maui.Graphics.Color m_FGColor;
        public Microsoft.Maui.Graphics.Color m_BGColor;
        public T_HatchStyle m_BGHatchStyle = T_HatchStyle.STYLE_LEER;
        /// <summary>
        /// Number of columns this cell covers, counting itself; layout clips it to the columns that
        /// remain.
        /// </summary>
        public int m_ColCSpan = 1;

        //berechnete Werte
        public float m_TextWidth = 0;
        /// <summary>
        /// All computed values are canvas pixels and are overwritten on every paint.
        /// </summary>
        public float m_TextHeight = 0;
        public float m_XCellPos = 0;
        public float m_YCellPos = 0;
        public float m_CellWidth = 0;
        public float m_CellHeight = 0;

        public CTabelleItem(string _Text)
        {
            m_FGColor = MFColors.m_ColorForeground;
            m_BGColor = Microsoft.Maui.Graphics.Colors.Transparent;
            m_Text = _Text;
        }

        /// <summary>
        /// Pads the text with spaces to the given character width according to alignment. Left puts
        /// all the padding on the right; right puts it all on the left; centre puts the floor of
        /// half on the left and the rest on the right. For text "abc": width 7 gives 2 and 2, width
        /// 8 gives 2 and 3. The width must be at least the text length, otherwise the count is
        /// negative and StringBuilder.Append rejects it.
        /// </summary>
        public string MitLeerzeichenAusrichten(int MaxAnzahlZeichenSpalte)
        {
            int AnzLinks = 0;
            int AnzRechts = 0;
            switch (m_Ausrichtung)
            {
                case T_TableTextAusrichtung.Links:
                    AnzLinks = 0;
                    AnzRechts = MaxAnzahlZeichenSpalte - m_Text.Length;
                    break;
                case T_TableTextAusrichtung.Mitte:
                    AnzLinks = (MaxAnzahlZeichenSpalte - m_Text.Length) / 2;
                    AnzRechts = MaxAnzahlZeichenSpalte - m_Text.Length - AnzLinks;
                    break;
                case T_TableTextAusrichtung.Rechts:
                    AnzLinks = MaxAnzahlZeichenSpalte - m_Text.Length;
                    AnzRechts = 0;
                    break;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(' ', AnzLinks);
            sb.Append(m_Text);
            sb.Append(' ', AnzRechts);
            return sb.ToString();
        }

        public string GetTextFuerBreitenErmittlung()
        {
            if (string.IsNullOrEmpty(m_TempTextFuerBreite))
                return m_Text;
            return m_TempTextFuerBreite;
        }

        /// <summary>
        /// Rectangle from the layout position and size. It has zero width for cells absorbed into a
        /// span.
        /// </summary>
        public SKRect GetCellRect()
        {
            return new SKRect(m_XCellPos, m_YCellPos, m_XCellPos + m_CellWidth, m_YCellPos + m_CellHeight);
        }
    }

    /// <summary>
    /// One column. The index into m_Zeilen is the table row, so a cell is addressed by the same row
    /// index in every column.
    /// </summary>
    public class CTabellenSpalte
    {
        /// <summary>
        /// Copied into each cell when it is created; it can then be changed per cell.
        /// </summary>
        private T_TableTextAusrichtung m_Ausrichtung;

        public int m_MaxAnzahlZeichenSpalte = 0;

        public float m_MaxTextWidth = 0;

        public List<CTabelleItem> m_Zeilen = new List<CTabelleItem>();

        /// <summary>
        /// The headers become bold rows 0 and 1 (only row 0 with the single-header constructor), so
        /// data rows added later follow them.
        /// </summary>
        public CTabellenSpalte(string _Header1, string _Header2, T_TableTextAusrichtung _Ausrichtung)
        {
            m_Ausrichtung = _Ausrichtung;
            AddBoldColText(_Header1);
            AddBoldColText(_Header2);
        }

        public CTabellenSpalte(string _Header, T_TableTextAusrichtung _Ausrichtung)
        {
            m_Ausrichtung = _Ausrichtung;
            AddBoldColText(_Header);
        }

        public CTabelleItem AddColText(string Text)
        {
            CTabelleItem Item = new CTabelleItem(Text);
            Item.m_Ausrichtung = m_Ausrichtung;
            m_Zeilen.Add(Item);
            return Item;
        }

        public CTabelleItem AddBoldColText(string Text)
        {
            CTabelleItem Item = AddColText(Text);
            Item.m_bBold = true;
            return Item;
        }

        public CTabelleItem AddErrorColText(string Text, bool bFehler)
        {
            CTabelleItem Item = AddColText(Text);
            Item.m_bFehler = bFehler;
            return Item;
        }

        /// <summary>
        /// Returns null for an index outside the list instead of throwing; GetLine and GetFehler
        /// turn that into "" and false.
        /// </summary>
        public CTabelleItem GetItem(int Index)
        {
            if (Index < 0)
                return null;
            if (Index >= m_Zeilen.Count)
                return null;
            return m_Zeilen[Index];
        }

        public string GetLine(int Index)
        {
            CTabelleItem Item = GetItem(Index);
            if (Item == null)
                return "";
            return Item.m_Text;
        }

        public bool GetFehler(int Index)
        {
            CTabelleItem Item = GetItem(Index);
            if (Item == null)
                return false;
            return Item.m_bFehler;
        }

        /// <summary>
        /// Longest length in characters over all rows, headers included, using the width-measuring
        /// text. It serves as a width for MitLeerzeichenAusrichten.
        /// </summary>
        public void InitMaxAnzahlZeichenSpalte()
        {
            m_MaxAnzahlZeichenSpalte = 0;
            foreach (CTabelleItem line in m_Zeilen)
            {
                m_MaxAnzahlZeichenSpalte = Math.Max(m_MaxAnzahlZeichenSpalte, line.GetTextFuerBreitenErmittlung().Length);
            }
        }

        /// <summary>
        /// A span above 1 makes the following cells of this row, in the columns to the right,
        /// collapse to zero width at layout.
        /// </summary>
        public void SetText(int Row, string Text, int ColCSpan = 1)
        {
            if (Row < 0 || Row >= m_Zeilen.Count)  //Ignorieren
                return;
            m_Zeilen[Row].m_Text = Text;
            m_Zeilen[Row].m_ColCSpan = ColCSpan;
        }

        public void SetBold(int Row, bool bBold)
        {
            if (Row < 0 || Row >= m_Zeilen.Count)  //Ignorieren
                return;
            m_Zeilen[Row].m_bBold = bBold;
        }

        public void SetColor(int Row, Microsoft.Maui.Graphics.Color FGColor, Microsoft.Maui.Graphics.Color BGColor, T_HatchStyle BGHatch)
        {
            if (Row < 0 || Row >= m_Zeilen.Count)  //Ignorieren
                return;
            m_Zeilen[Row].m_FGColor = FGColor;
            m_Zeilen[Row].m_BGColor = BGColor;
            m_Zeilen[Row].m_BGHatchStyle = BGHatch;
        }

        public int GetCountLines()
        {
            return m_Zeilen.Count;
        }
    }

    /// <summary>
    /// Sizes everything from its own pixel height: each row gets an equal share, and font, padding
    /// and line width follow from that row height.
    /// </summary>
    public class CTableCanvas : SKCanvasView
    {
        private CLabel m_XamarinFormsViewMitText = null;

        /// <summary>
        /// Recreated on every paint; their Color is overwritten per cell before measuring or
        /// drawing.
        /// </summary>
        private SKPaint FontNormal;
        private SKPaint FontBold;

        protected CTabelle m_Tabelle = null;

        //aktuell nicht benötigt:
        protected float m_TranslateX = 0;
        protected float m_TranslateY = 0;

        private int RowHeightInPixel;
        private int FontSizeInPixel;
        protected int PaddingInPixel;
        private int LineStrokeWidthInPixel;

        /// <summary>
        /// When set, spare horizontal space is shared evenly among the columns, and a table wider
        /// than the surface makes the font shrink.
        /// </summary>
        protected bool m_bFillView = false;
        protected float LastDrawWidth_Control;

        const string FamilyName = "Arial";

        /// <summary>
        /// Optional font-size cap in view units; it is converted to pixels by the ratio of surface
        /// height to view height.
        /// </summary>
        public int? m_nMaxFontSizeInDP = null;

        public CTableCanvas(CTabelle _Tabelle, CLabel _XamarinFormsViewMitText)
        {
            m_XamarinFormsViewMitText = _XamarinFormsViewMitText;
            SetTabelle(_Tabelle);
        }

        /// <summary>
        /// The paint handler is attached only for a non-null table; a canvas built without a table
        /// never draws.
        /// </summary>
        protected void SetTabelle(CTabelle _Tabelle)
        {
            m_Tabelle = _Tabelle;
            if (_Tabelle == null)
                return;

            HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
            VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
            PaintSurface += SkiaCtrl_PaintSurface;
        }

        /// <summary>
        /// Filled during CalcTableLayout from measured single-span text heights and used in
        /// DrawTabelle to centre text vertically.
        /// </summary>
        float m_MaxTextHeight = 0;

        /// <summary>
        /// Runs in three phases: measure every cell, place columns and rows, then fold spans. Cells
        /// spanning several columns are measured but do not widen their column. In fill-view mode,
        /// an overflow returns early with a shrink factor and leaves positions unset for that pass.
        /// </summary>
        protected virtual void CalcTableLayout(SKImageInfo info, out bool bNeedRecalc, out float RecalcFontSizeFaktor)
        {
            bNeedRecalc = false;
            RecalcFontSizeFaktor = 1;
            //TextWidth berechnen, erst mal noch ohne Spans
            foreach (CTabellenSpalte Spalte in m_Tabelle)
            {
                Spalte.m_MaxTextWidth = 0;
                m_MaxTextHeight = 0;
                foreach (CTabelleItem TabItem in Spalte.m_Zeilen)
                {
                    SKPaint DrawFont = TabItem.m_bBold ? FontBold : FontNormal;
                    DrawFont.Color = TabItem.m_FGColor.ToSKColor();
                    SKRect TextBounds = SkiaHelper.MeasureText(TabItem.GetTextFuerBreitenErmittlung(), DrawFont);
                    TabItem.m_TextWidth = TextBounds.Width;
                    TabItem.m_TextHeight = TextBounds.Height;
                    if (TabItem.m_ColCSpan == 1)
                    {
                        Spalte.m_MaxTextWidth = Math.Max(Spalte.m_MaxTextWidth, TabItem.m_TextWidth);
                        m_MaxTextHeight = Math.Max(m_MaxTextHeight, TabItem.m_TextHeight);
                    }
                }
            }

            // Each column gets padding on both sides. In fill view, spare width divided by the
            // column count is added to each column. For example, a surface 600 wide with columns
            // totalling 450 across 3 columns gives each column +50. A total of 750 instead returns
            // factor 600/750 = 0.8.
            float PFaktor = 2 * PaddingInPixel;
            if (m_bFillView && m_Tabelle.Count > 0)
            {
                float w = GetGesamtWidth();
                float wPlusPadding = (info.Width - w) / m_Tabelle.Count;
                if (wPlusPadding < 0)  //Text läuft über Bildbreite hinaus -> neu rechnen
                {
                    bNeedRecalc = true;
                    RecalcFontSizeFaktor = info.Width / w;
                    return;
                }

                PFaktor += wPlusPadding;
            }

            //Positionen berechnen
            float XPos = 0;
            // Columns go left to right and rows top to bottom at a fixed row height. Every cell in
            // a column gets that column's width.
            foreach (CTabellenSpalte Spalte in m_Tabelle)
            {
                float YPos = 0;
                float CellWidth = Spalte.m_MaxTextWidth + PFaktor;
                foreach (CTabelleItem TabItem in Spalte.m_Zeilen)
                {
                    TabItem.m_XCellPos = XPos + m_TranslateX;
                    TabItem.m_YCellPos = YPos + m_TranslateY;
                    TabItem.m_CellWidth = CellWidth;
                    TabItem.m_CellHeight = RowHeightInPixel;
                    YPos += RowHeightInPixel;
                }
                XPos += CellWidth;
            }

            //Spans umsetzen --> CellWidth nach rechts verteilen
            for (int Row = 0; Row < m_Tabelle.GetCountLines(); ++Row)
            {
                for (int Col = 0; Col < m_Tabelle.Count; Col++)
                {
                    CTabelleItem TabItem = m_Tabelle.GetItem(Row, Col);

                    if (TabItem != null)
                    {
                        int nSpan = TabItem.m_ColCSpan;
                        // Clips a span to the remaining columns; with 4 columns, a span of 3
                        // starting at index 2 becomes 2.
                        if (Col + nSpan > m_Tabelle.Count)
                            nSpan = m_Tabelle.Count - Col;
                        if (nSpan > 1)
                        {
                            //alle nach rechts klemmen
                            for (int NextSpan = 1; NextSpan < nSpan; NextSpan++)
                            {
                                CTabelleItem NextItem = m_Tabelle.GetItem(Row, Col + NextSpan);

                                NextItem.m_XCellPos = NextItem.m_XCellPos + NextItem.m_CellWidth;
                                NextItem.m_CellWidth = 0;
                            }

                            //ersten Cell verbreitern
                            CTabelleItem LastSpan = m_Tabelle.GetItem(Row, Col + nSpan - 1);
                            TabItem.m_CellWidth = LastSpan.m_XCellPos - TabItem.m_XCellPos;
                            Col += nSpan - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new fill paint at the current FontSizeInPixel, using the Arial family in bold
        /// or normal weight.
        /// </summary>
        private SKPaint GetDrawTextSKPaint(bool bBold = false)
        {
            return new SKPaint()
            {
                Style = SKPaintStyle.Fill,
                Color = MFColors.m_ColorForeground.ToSKColor(),
                IsAntialias = true,
                TextSize = FontSizeInPixel,
                Typeface = SKTypeface.FromFamilyName(FamilyName, bBold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, SKFontStyleSlant.Upright),
            };
        }

        /// <summary>
        /// Total width without fill-view extras: per column, the widest measured text plus two
        /// paddings. CalcTableLayout must have measured the cells first.
        /// </summary>
        protected float GetGesamtWidth()
        {
            float XPos = 0;
            foreach (CTabellenSpalte Spalte in m_Tabelle)
            {
                float CellWidth = Spalte.m_MaxTextWidth + 2 * PaddingInPixel;
                XPos += CellWidth;
            }
            return XPos;
        }

        /// <summary>
        /// Example: height 300 with 10 rows gives row height 30, padding 5, font 20 and stroke
        /// width 1. The background is cleared first; an absent or empty table stops there, which
        /// also avoids dividing by a zero row count.
        /// </summary>
        protected virtual void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;


            LastDrawWidth_Control = info.Width;

            canvas.Clear(MFColors.m_ColorWindowBackground.ToSKColor());
            if (m_Tabelle == null)
                return;
            if (m_Tabelle.GetCountLines() == 0)
                return;
            RowHeightInPixel = info.Height / m_Tabelle.GetCountLines();
            PaddingInPixel = RowHeightInPixel / 6;
            FontSizeInPixel = RowHeightInPixel - 2 * PaddingInPixel;
            LineStrokeWidthInPixel = Math.Max(1, FontSizeInPixel / 20);
            if (m_nMaxFontSizeInDP != null)
            {
                // Converts the cap to pixels using surface pixels per view unit. For instance, a
                // 600-pixel surface on a 300-unit view with a cap of 12 gives 24, rounded to
                // nearest.
                int nMaxFontSizeInDP1 = (int)(0.5 + info.Height * m_nMaxFontSizeInDP.GetValueOrDefault() / Height);
                FontSizeInPixel = Math.Min(FontSizeInPixel, nMaxFontSizeInDP1);
            }
            FontNormal = GetDrawTextSKPaint(false);
            FontBold = GetDrawTextSKPaint(true);
            // Repeats layout until it fits or the font is 4 pixels or less. Each pass scales the
            // font by the returned factor, e.g. 20 × 0.8 = 16. Row height and padding stay fixed;
            // only font and stroke width change.
            while (true)
            {
                CalcTableLayout(info, out bool bNeedRecalc, out float RecalcFontSizeFaktor);
                if (!bNeedRecalc || FontSizeInPixel <= 4)
                    break;

                FontSizeInPixel = (int)(RecalcFontSizeFaktor * FontSizeInPixel);
                LineStrokeWidthInPixel = Math.Max(1, FontSizeInPixel / 20);
                FontNormal.TextSize = FontBold.TextSize = FontSizeInPixel;
            }
            DrawTabelle(canvas);
        }

        /// <summary>
        /// Moves outer edges inward by the stroke width, so the border strokes centred on the cell
        /// edges stay on the surface.
        /// </summary>
        protected SKRect GetCellRect(int Row, int Col, CTabelleItem Item)
        {
            int nRows = m_Tabelle.GetCountLines();
            int nCols = m_Tabelle.Count;
            SKRect rectCell = Item.GetCellRect();
            //LineStrokeWidthInPixel still müssen die Ränder außen größer gezeichnet werden
            if (Col == 0)
                rectCell.Left += LineStrokeWidthInPixel;
            if (Col + Item.m_ColCSpan >= nCols - 1)
                rectCell.Right -= LineStrokeWidthInPixel;
            if (Row == 0)
                rectCell.Top += LineStrokeWidthInPixel;
            if (Row == nRows - 1)
                rectCell.Bottom -= LineStrokeWidthInPixel;
            return rectCell;
        }

        /// <summary>
        /// Draws in two passes so the borders lie on top of every background and text. Zero-width
        /// cells absorbed into a span are skipped in both passes.
        /// </summary>
        protected virtual void DrawTabelle(SKCanvas canvas)
        {
            int nRows = m_Tabelle.GetCountLines();
            int nCols = m_Tabelle.Count;
            //Erst mal den Hintergrund einfärben:
            for (int Row = 0; Row < nRows; Row++)
            {
                for (int Col = 0; Col < nCols; Col++)
                {
                    CTabelleItem TabItem = m_Tabelle[Col].GetItem(Row);

                    if (TabItem != null)
                    {
                        if (TabItem.m_CellWidth > 0)
                        {
                            var DrawFont = TabItem.m_bBold ? FontBold : FontNormal;
                            // A solid fill is drawn only when the cell has text. A solid cell with
                            // empty text goes on to the hatch branch below.
                            if (TabItem.m_BGHatchStyle == T_HatchStyle.STYLE_SOLID && !String.IsNullOrEmpty(TabItem.m_Text))
                            {
                                SKPaint DrawPaint = new SKPaint
                                {
                                    Color = TabItem.m_BGColor.ToSKColor(),
                                    Style = SKPaintStyle.Fill
                                };
                                SKRect rectCell = GetCellRect(Row, Col, TabItem);
                                canvas.DrawRect(rectCell, DrawPaint);
                            }
                            else if (TabItem.m_BGHatchStyle != T_HatchStyle.STYLE_LEER)
                            {
                                SKRect rectCell = GetCellRect(Row, Col, TabItem);
                                // The hatched area is shrunk by the line width so the hatching
                                // does not run into the border.
                                rectCell.Inflate(-LineStrokeWidthInPixel, -LineStrokeWidthInPixel);
                                SKPath path = new SKPath();    // Create path with a rect in it
                                path.FillType = SKPathFillType.EvenOdd;   // Set FillType
                                path.AddRect(rectCell, SKPathDirection.Clockwise);
                                canvas.DrawPath(path, CHatchBrush.CreateHatch(LineStrokeWidthInPixel, TabItem.m_BGColor.ToSKColor(), TabItem.m_BGHatchStyle));
                            }

                            // A transparent foreground hides the text but keeps the background and
                            // border.
                            if (TabItem.m_FGColor != Microsoft.Maui.Graphics.Colors.Transparent)
                            {
                                //Nun Text einfärben
                                float xTextStart = TabItem.m_XCellPos + PaddingInPixel;
                                // The baseline starts at the cell bottom minus padding and is
                                // raised by half the gap between the inner height and
                                // m_MaxTextHeight. For example, a cell 30 high with padding 5 has
                                // an inner height of 20; a text height of 14 raises the baseline
                                // by 3, to 22 below the top.
                                float yTextStart = TabItem.m_YCellPos + TabItem.m_CellHeight - PaddingInPixel;
                                float CellWidthWithoutPadding = TabItem.m_CellWidth - 2 * PaddingInPixel;
                                float CellHeightWithoutPadding = TabItem.m_CellHeight - 2 * PaddingInPixel;
                                yTextStart -= (CellHeightWithoutPadding - m_MaxTextHeight) / 2;
                                switch (TabItem.m_Ausrichtung)
                                {
                                    case T_TableTextAusrichtung.Mitte:
                                        // Alignment uses the measured width, which comes from the
                                        // width-measuring text when one is set rather than from
                                        // the drawn text.
                                        xTextStart += (CellWidthWithoutPadding - TabItem.m_TextWidth) / 2;
                                        break;
                                    case T_TableTextAusrichtung.Rechts:
                                        xTextStart += CellWidthWithoutPadding - TabItem.m_TextWidth;
                                        break;
                                    case T_TableTextAusrichtung.Links:
                                        break;
                                }
                                DrawFont.Color = TabItem.m_FGColor.ToSKColor();
                                canvas.DrawText(TabItem.m_Text, xTextStart, yTextStart, DrawFont);
                            }
                        }
                    }
                }
            }

            //Nun noch mit Strichen überzeichnen ...
            SKPaint DrawStrokePaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = MFColors.m_ColorForeground.ToSKColor(),
                StrokeWidth = LineStrokeWidthInPixel
            };
            // Second pass: border rectangles drawn over all the fills, using the same inset
            // rectangles as the backgrounds.
            for (int Row = 0; Row < nRows; Row++)
            {
                for (int Col = 0; Col < nCols; Col++)
                {
                    CTabelleItem TabItem = m_Tabelle.GetItem(Row, Col);

                    if (TabItem != null)
                    {
                        if (TabItem.m_CellWidth > 0)
                        {
                            SKRect rectCell = GetCellRect(Row, Col, TabItem);
                            canvas.DrawRect(rectCell, DrawStrokePaint);
                        }
                    }
                }
            }
        }
    }
}
