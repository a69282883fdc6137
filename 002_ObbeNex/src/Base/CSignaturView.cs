/*
 * Lets the user draw a signature by touch on a Skia canvas and shows it inside a rounded frame.
 * Touch callbacks grow m_CurrentDrawingObjectPath point by point, move finished strokes into
 * m_NeueUnterschrift, request a repaint and raise the change action. PaintSurface clears the
 * surface and calls Draw. Draw shows a hint text while there is nothing to show, and the strokes
 * otherwise. A signature passed to the constructor is added to the new list as new path objects on
 * the first draw, scaled to fit the canvas.
 */
using ObbeNex.Gestures;
using SkiaSharp;
using System;
using System.Collections.Generic;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;


namespace ObbeNex.Base
{
    public class CSignaturView : SKCanvasViewWithTouch
    {
        /// <summary>
        /// Set after the first fitted draw, so the source signature is fitted and added only once,
        /// using the canvas size of that first draw.
        /// </summary>
        bool m_bEingepassterSrcPath;
        public SKColor m_ClrRahmen = MFColors.m_MFBlau.ToSKColor();
        /// <summary>
        /// Minimum movement in device pixels before a new stroke point is recorded: 3 units times
        /// the screen density.
        /// </summary>
        float m_MinDrawDistance;
        /// <summary>
        /// Stroke width, also used to leave a margin when fitting the source signature.
        /// </summary>
        float PixelWidth;
        CXmlElementDrawingObjectPathList m_SrcUnterschrift;
        public CDrawingObjectPath m_CurrentDrawingObjectPath;
        public CXmlElementDrawingObjectPathList m_NeueUnterschrift = new CXmlElementDrawingObjectPathList("", "", true); // => Die neue Unterschrift
        public CSignaturView()
        {
            m_MinDrawDistance = (float)(3 * COSDesignHelper.m_Density);
            PixelWidth = (float)(2 * COSDesignHelper.m_Density);
            this.HeightRequest = 160;
            
            PaintSurface += SkiaCtrl_PaintSurface;
        }
        /// <summary>
        /// The action is raised each time a stroke or tap is finished.
        /// </summary>
        public CSignaturView(Action act) : this() { m_OnChanged += act; }
        public CSignaturView(CXmlElementDrawingObjectPathList _Unterschrift) : this()
        {
            m_SrcUnterschrift = _Unterschrift;
        }

        private void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            canvas.Clear(MFColors.m_ColorWindowBackground.ToSKColor());

            Draw(canvas, new SKRect(0, 0, info.Width, info.Height), MFColors.m_ColorForeground);
        }

        public void Draw(SKCanvas canvas, SKRect rc, Microsoft.Maui.Graphics.Color ClrStroke)
        {
            SKPaint PaintStroke = new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                Color = ClrStroke.ToSKColor(),
                StrokeWidth = PixelWidth,
                IsAntialias = true
            };
            bool bHinweisGezeichnet = false;
            // The hint appears only when no stroke is in progress, nothing has been drawn yet, and
            // there is no non-empty source signature.
            if (m_CurrentDrawingObjectPath == null && m_NeueUnterschrift.GetList().Count == 0)
            {
                if (m_SrcUnterschrift == null || m_SrcUnterschrift.GetList().Count == 0)
                {
                    string sTxt = "hier unterschreiben";
                    SKPaint PaintKontur = new SKPaint()
                    {
                        Style = SKPaintStyle.Fill,
                        Color = ClrStroke.ToSKColor(),
                        TextSize = (float)(COSDesignHelper.m_Density * 14),
                        IsAntialias = true
                    };
                    SKRect rcText = new SKRect();
                    // Shrinks the font until the measured text fits the rectangle in both
                    // directions or the size reaches 6 or less. Example: at size 42, a text 450
                    // wide in a 300-wide area gives a factor of 1.5 and a step of 21, so the next
                    // try uses size 21; the step is never smaller than 1.
                    while (PaintKontur.TextSize > 6)
                    {
                        PaintKontur.MeasureText(sTxt, ref rcText);
                        float cx = rcText.Width / rc.Width;
                        float cy = rcText.Height / rc.Height;
                        float faktor = Math.Max(cx, cy);
                        if (faktor <= 1)
                        {
                            break;
                        }
                        float delta = (faktor - 1) * PaintKontur.TextSize;
                        PaintKontur.TextSize -= Math.Max(1, delta);
                    }
                    // The measured bounds are relative to the text origin and baseline, so
                    // subtracting their center centers the visible text in the rectangle.
                    float posX = rc.MidX - rcText.MidX;
                    float posY = rc.MidY - rcText.MidY;
                    canvas.DrawText(sTxt, posX, posY, PaintKontur);

                    bHinweisGezeichnet = true;
                }
            }

            if (!bHinweisGezeichnet)
            {
                if (m_SrcUnterschrift != null && !m_bEingepassterSrcPath)
                {
                    List<CDrawingObjectPath> PathList = new List<CDrawingObjectPath>();
                    foreach (CDrawingObjectPath path in m_SrcUnterschrift.GetList())
                    {
                        PathList.Add(new CDrawingObjectPath(path));
                    }

                    Einpassen(PathList, rc.Width, rc.Height);

                    m_bEingepassterSrcPath = true;
                    m_NeueUnterschrift.GetList().AddRange(PathList);
                }
                foreach (CDrawingObjectPath v in m_NeueUnterschrift.GetList())
                {
                    DrawPoints(canvas, rc.Left, rc.Top, v.m_Points, PaintStroke);
                }
                if (m_CurrentDrawingObjectPath != null)
                {
                    DrawPoints(canvas, rc.Left, rc.Top, m_CurrentDrawingObjectPath.m_Points, PaintStroke);
                }
            }
            // The frame reuses the stroke paint with the frame color and is drawn last, so it lies
            // above the strokes; its corner radius is 5 units times the density.
            PaintStroke.Color = m_ClrRahmen;
            float cr = (float)(5 * COSDesignHelper.m_Density);
            canvas.DrawRoundRect(rc.Left, rc.Top, rc.Width, rc.Height, cr, cr, PaintStroke);
        }

        /// <summary>
        /// Points are stored relative to the drawing rectangle and are shifted by its top-left
        /// corner; polygon mode joins consecutive points with line segments.
        /// </summary>
        private void DrawPoints(SKCanvas canvas, float OffsetX, float OffsetY, List<SKPoint> _Points, SKPaint PaintStroke)
        {
            List<SKPoint> DrawPoints_Lst = new List<SKPoint>();
            foreach (var p in _Points)
            {
                DrawPoints_Lst.Add(new SKPoint(OffsetX + p.X, OffsetY + p.Y));
            }

            canvas.DrawPoints(SKPointMode.Polygon, DrawPoints_Lst.ToArray(), PaintStroke);
        }

        /// <summary>
        /// Rescales all points so that the common bounding box of the paths fits the area, reduced
        /// by three stroke widths, and is centered in it.
        /// </summary>
        private void Einpassen(List<CDrawingObjectPath> PathList, float Width, float Height)
        {
            SKRect bounds = new SKRect();
            bool bFirst = true;

            foreach (CDrawingObjectPath v in PathList)
            {
                foreach (var p in v.m_Points)
                {
                    AddToBounds(ref bounds, p, ref bFirst);
                }
            }

            // skaliere an die Gerätekoordinaten an
            SKRect rcForig = ObbeNex.Controls.ImageWithZoom.GetKorrektRect(new SKSize(bounds.Width, bounds.Height), new SKRect(0, 0, Width - 3 * PixelWidth, Height - 3 * PixelWidth));

            // zentrieren
            rcForig.Offset((Width - rcForig.Width) / 2, (Height - rcForig.Height) / 2);

            // einpassen
            float cx = rcForig.Width / bounds.Width;
            float cy = rcForig.Height / bounds.Height;
            // The smaller factor keeps the aspect ratio. For bounds of 200x50 and a target of
            // 100x40, the factors 0.5 and 0.8 give 0.5.
            float faktor = Math.Min(cx, cy);
            for (int i = 0; i < PathList.Count; ++i)
            {
                CDrawingObjectPath path = PathList[i];

                for (int j = 0; j < path.m_Points.Count; ++j)
                {
                    SKPoint p = path.m_Points[j];
                    // Each point is taken relative to the top-left of the bounds, scaled, and
                    // placed from the top-left of the target rectangle.
                    p.X = rcForig.Left + (p.X - bounds.Left) * faktor;
                    p.Y = rcForig.Top + (p.Y - bounds.Top) * faktor;
                    path.m_Points[j] = p;
                }
            }
        }
        /// <summary>
        /// The first point seeds the box as a zero-size rectangle at that point; later points only
        /// widen it.
        /// </summary>
        private void AddToBounds(ref SKRect bounds, SKPoint p, ref bool bFirst)
        {
            if (bFirst)
            {
                bFirst = false;
                bounds.Left = bounds.Right = p.X;
                bounds.Top = bounds.Bottom = p.Y;
            }
            else
            {
                bounds.Left = Math.Min(bounds.Left, p.X);
                bounds.Top = Math.Min(bounds.Top, p.Y);

                bounds.Right = Math.Max(bounds.Right, p.X);
                bounds.Bottom = Math.Max(bounds.Bottom, p.Y);
            }
        }

        protected override void OnNewTouchAction_Select_Enter(SKPoint Location)
        {
            // A new stroke begins at the touch point and replaces any stroke still in progress.
            m_CurrentDrawingObjectPath = new CDrawingObjectPath(true);
            m_CurrentDrawingObjectPath.AddPoint(Location);
            this.InvalidateSurface();
        }

        /// <summary>
        /// For a tap without movement, the stroke's points are replaced by a small closed square
        /// around the tap so that a dot shows. With density 2 the minimum distance is 6 and fD is
        /// 1.5, giving a square 3 pixels wide; fD never drops below 1.
        /// </summary>
        protected override void OnNewTouchAction_Select_Done(SKPoint Location)
        {
            if (m_CurrentDrawingObjectPath != null)
            {
                m_CurrentDrawingObjectPath.m_Points.Clear();
                var pNewPoint = Location;
                float fD = Math.Max(1, m_MinDrawDistance / 4);
                m_CurrentDrawingObjectPath.AddPoint(new SKPoint(pNewPoint.X - fD, pNewPoint.Y - fD));
                m_CurrentDrawingObjectPath.AddPoint(new SKPoint(pNewPoint.X + fD, pNewPoint.Y - fD));
                m_CurrentDrawingObjectPath.AddPoint(new SKPoint(pNewPoint.X + fD, pNewPoint.Y + fD));
                m_CurrentDrawingObjectPath.AddPoint(new SKPoint(pNewPoint.X - fD, pNewPoint.Y + fD));
                m_CurrentDrawingObjectPath.AddPoint(new SKPoint(pNewPoint.X - fD, pNewPoint.Y - fD));

                m_NeueUnterschrift.GetList().Add(m_CurrentDrawingObjectPath);
                m_CurrentDrawingObjectPath = null;
                this.InvalidateSurface();
                m_OnChanged?.Invoke();
            }
        }

        protected override void OnNewTouchAction_Moved(CSkiaTouchInformation Info)
        {
            if (m_CurrentDrawingObjectPath != null)
            {
                var pNewPoint = Info.m_CurrentLocation;

                if (m_CurrentDrawingObjectPath.m_Points.Count > 0)
                {
                    var pCur = pNewPoint;
                    var pLastPoint = m_CurrentDrawingObjectPath.m_Points[m_CurrentDrawingObjectPath.m_Points.Count - 1];
                    // A point closer than the minimum distance on both axes is dropped, and the
                    // early return also skips the repaint.
                    if (Math.Abs(pCur.X - pLastPoint.X) < m_MinDrawDistance
                    && Math.Abs(pCur.Y - pLastPoint.Y) < m_MinDrawDistance)
                    {
                        return;
                    }
                }
                m_CurrentDrawingObjectPath.AddPoint(pNewPoint);
            }
            this.InvalidateSurface();
        }

        /// <summary>
        /// Discards the stroke in progress without raising the change action.
        /// </summary>
        protected override void OnNewTouchAction_Move_Cancel()
        {
            m_CurrentDrawingObjectPath = null;
            this.InvalidateSurface();
        }

        /// <summary>
        /// Keeps the finished stroke and notifies listeners; does nothing when no stroke is in
        /// progress.
        /// </summary>
        protected override void OnNewTouchAction_Move_Done()
        {
            if (m_CurrentDrawingObjectPath != null)
            {
                m_NeueUnterschrift.GetList().Add(m_CurrentDrawingObjectPath);
                m_CurrentDrawingObjectPath = null;
                this.InvalidateSurface();
                m_OnChanged?.Invoke();
            }
        }
        /// <summary>
        /// Private, so the only way to subscribe is the constructor that takes an Action.
        /// </summary>
        private event Action m_OnChanged;
    }
}
