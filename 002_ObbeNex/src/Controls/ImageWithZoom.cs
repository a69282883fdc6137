/*
 * Shows one image from a parent page on a SkiaSharp canvas, decodes it on a background task, lets
 * the user zoom and pan with pinch gestures, and records finger-drawn paths over it. Painting
 * drives the loading: when neither an image nor an error text is stored, the paint handler starts
 * RecalcCurrentImageNow, which reads the parent's stream behind a semaphore shared by all
 * instances, stores the result with SetData and asks for a repaint on the main thread. Zoom and
 * pan live in m_CurrentZoom and m_TranslationX/Y, with the translation in view units.
 * CalcDrawRectInSkiaCoords turns them into the pixel rectangle that drawing, clamping and touch
 * conversion all share. Drawn paths keep their points relative to the image (0 to 1), so they
 * follow zoom and pan on screen, and the static export methods can redraw them at bitmap size and
 * return a Base64 JPEG.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Gestures;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using ObbeNex.Pages;
using System.Threading;
using ObbeNex.AcrIOReplacement;
using System.IO;
using SkiaSharp.Views.Maui.Handlers;


namespace ObbeNex.Controls
{
    public class ImageWithZoom : SKCanvasViewWithTouch
    {
        /// <summary>
        /// Pan offset in view units, not canvas pixels; CalcDrawRectInSkiaCoords converts it with
        /// XamarinPointToSkiaPoint before offsetting the image rectangle. ClampTranslation keeps it
        /// in range on every paint.
        /// </summary>
        public float m_TranslationX;
        public float m_TranslationY;
        /// <summary>
        /// Set only by ActivatePreviewMode; when true, RecalcCurrentImageNow asks for a render size
        /// of at most 320 x 240 instead of full resolution.
        /// </summary>
        bool m_bPreviewMode;
        /// <summary>
        /// Multiplier on the canvas size that bounds the image rectangle; SetScale keeps it at 1 or
        /// above.
        /// </summary>
        public float m_CurrentZoom = 1;


        #region Data für die Anzeige

        /// <summary>
        /// Guards _Fehlermeldung and _Image together, because the background task writes them while
        /// the UI thread reads them during painting.
        /// </summary>
        object _lock = new object();
        /// <summary>
        /// Text drawn in place of the image when not null; filled with an exception message, the
        /// no-data text or "abgebrochen".
        /// </summary>
        string _Fehlermeldung;
        SKImage _Image;

        IPageShowImages m_Parent;

        /// <summary>
        /// View whose rendered height serves as the reference when the paint handler derives
        /// m_FontSizeInPixel; null when there is no parent.
        /// </summary>
        View m_XamarinFormsViewForDPI;
        double m_XamarinFormsViewForDPI_UmrechnungsFaktorHoehe;

        /// <summary>
        /// Canvas size in pixels from the most recent paint; zoom limits, unit conversion and the
        /// preview render size all read these values.
        /// </summary>
        double m_SkiaDrawWidth;
        double m_SkiaDrawHeight;

        public float m_FontSizeInPixel;

        public bool m_bFlag;

        #endregion

        #region Datenmethoden


        public List<CDrawingObjectPath> completedPaths = new List<CDrawingObjectPath>();
        public Microsoft.Maui.Graphics.Color m_CurrentColor = Microsoft.Maui.Graphics.Colors.Blue;
        public CDrawingObjectPath m_CurrentDrawingObjectPath;
        public string m_TextKeineDaten = "Keine Daten";

        /// <summary>
        /// Per-instance signal that RecalcCurrentImageNow waits on together with the shared
        /// semaphore, so a pending load can give up instead of waiting for its turn.
        /// </summary>
        private ManualResetEvent m_EventCancelImageLoading = new ManualResetEvent(false);
        /// <summary>
        /// Pixel size of the encoded image, with width and height swapped for rotated EXIF
        /// orientations; updated only after a successful decode.
        /// </summary>
        public SKSizeI m_OriginalGroesse = new SKSizeI(0, 0);
        

        /// <summary>
        /// Returns the message and the image as one consistent pair under _lock, so a reader never
        /// sees the image of one load combined with the message of another.
        /// </summary>
        public virtual void GetData(out string Fehlermeldung, out SKImage Image)
        {
            lock (_lock)
            {
                Fehlermeldung = _Fehlermeldung;
                Image = _Image;
            }
        }

        public void SetData(string Fehlermeldung, SKImage Image)
        {
            lock (_lock)
            {
                _Fehlermeldung = Fehlermeldung;
                _Image = Image;
            }
        }

        public Microsoft.Maui.Graphics.Color m_BkColor = MFColors.m_ColorWindowBackground;


        public void ClearImage()
        {
            lock (_lock)
            {
                _Fehlermeldung = null;
                _Image = null;
            }
        }

        /// <summary>
        /// Snapshot of the current image only; each access takes the lock again, so two reads in
        /// one method can see different images if a load finishes in between.
        /// </summary>
        protected SKImage m_Image
        {
            get
            {
                GetData(out string Fehlermeldung, out SKImage Image);
                return Image;
            }
        }


        /// <summary>
        /// The 0.8 factor scales the reference view's height into the font size used on the canvas;
        /// see the paint handler.
        /// </summary>
        protected void SetParent(IPageShowImages _Parent)
        {
            m_Parent = _Parent;
            m_XamarinFormsViewForDPI = m_Parent == null ? null : m_Parent.GetUeberschriftLabel();
            m_XamarinFormsViewForDPI_UmrechnungsFaktorHoehe = 0.8;
        }

        private static void Swap(ref int foo, ref int bar)
        {
            int temp = foo;
            foo = bar;
            bar = temp;
        }

        /// <summary>
        /// Returns a bitmap drawn upright for the given EXIF origin, scaled to fit RenderSize when
        /// one is given. For a 1000 x 2000 source and a 320 x 240 render size, GetKorrektRect
        /// yields 120 x 240, so the target is 120 x 240 (or 240 x 120 after a quarter turn). For
        /// origins not handled below and no render size, the input bitmap itself is returned.
        /// </summary>
        private static SKBitmap HandleOrientation(SKBitmap bitmap, SKEncodedOrigin orientation, SKSize? RenderSize, ref SKSizeI OriginalGroesse)
        {
            SKBitmap rotated;

            int bmpWidth = bitmap.Width;
            int bmpHeight = bitmap.Height;

            if (RenderSize != null)
            {
                // The 0.5 added below rounds the fitted size to the nearest whole pixel instead of
                // truncating it.
                SKRect outRect2 = GetKorrektRect(new SKSize((float)bitmap.Width, (float)bitmap.Height), new SKRect(0, 0, RenderSize.Value.Width, RenderSize.Value.Height));
                bmpWidth = (int)(0.5 + outRect2.Width);
                bmpHeight = (int)(0.5 + outRect2.Height);
            }

            switch (orientation)
            {
                case SKEncodedOrigin.BottomRight:
                    rotated = new SKBitmap(bmpWidth, bmpHeight);
                    using (var surface = new SKCanvas(rotated))
                    {
                        // A half turn about the centre keeps the output size and only flips the
                        // picture both ways.
                        surface.RotateDegrees(180, bmpWidth / 2, bmpHeight / 2);
                        surface.DrawBitmap(bitmap, new SKRect(0, 0, bmpWidth, bmpHeight), null);
                    }
                    return rotated;
                case SKEncodedOrigin.RightTop: //To my surprise, I needed to rotate "clockwise", not "counterclockwise", for 6 and 8
                    // A quarter turn swaps the output dimensions; the canvas is moved right by the
                    // new width, then rotated 90 degrees, so the source's top-left corner lands at
                    // the top-right of the result.
                    rotated = new SKBitmap(bmpHeight, bmpWidth);
                    using (var surface = new SKCanvas(rotated))
                    {
                        surface.Translate(rotated.Width, 0);
                        surface.RotateDegrees(90);
                        // The reported original size is swapped too, so callers see the upright
                        // width and height.
                        OriginalGroesse = new SKSizeI(OriginalGroesse.Height, OriginalGroesse.Width);
                        surface.DrawBitmap(bitmap, new SKRect(0, 0, bmpWidth, bmpHeight), null);
                    }
                    return rotated;
                case SKEncodedOrigin.LeftBottom:
                    rotated = new SKBitmap(bmpHeight, bmpWidth);
                    using (var surface = new SKCanvas(rotated))
                    {
                        // Moving down by the new height before rotating 270 degrees puts the
                        // source's top-left corner at the bottom-left of the result.
                        surface.Translate(0, rotated.Height);
                        surface.RotateDegrees(270);
                        OriginalGroesse = new SKSizeI(OriginalGroesse.Height, OriginalGroesse.Width);
                        surface.DrawBitmap(bitmap, new SKRect(0, 0, bmpWidth, bmpHeight), null);
                    }
                    return rotated;
                default:
                    // No rotation is needed here, but a requested render size still produces a
                    // scaled copy.
                    if (RenderSize != null)
                    {
                        rotated = new SKBitmap(bmpWidth, bmpHeight);
                        using (var surface = new SKCanvas(rotated))
                            surface.DrawBitmap(bitmap, new SKRect(0, 0, bmpWidth, bmpHeight), null);
                        return rotated;
                    }

                    return bitmap;
            }
        }


        //Diese Funktion wird parallel ausgeführt. Also Vorsicht beim Zunrgiff auf Member-Variblen

        protected virtual SKImage CreateSKImage(out string Fehlermeldung, SKSize? RenderSize)
        {
            // Serialises concurrent loads on this instance, since background tasks from several
            // paints can reach this method at the same time.
            lock (this)
            {
                // The parent supplies the encoded image; the stream is disposed when decoding
                // ends, whatever the outcome.
                using (Stream stream = m_Parent.GetImage())
                {
                    if (stream == null)
                    {
                        Fehlermeldung = m_TextKeineDaten;
                        // An empty no-data text is replaced by a space so the message stays
                        // non-empty; the paint handler restarts loading only when both the image
                        // is null and the message is null or empty, so this stops a repeated
                        // reload.
                        if (string.IsNullOrEmpty(Fehlermeldung))
                        {
                            Fehlermeldung = " ";
                        }
                        return null;
                    }
                    else
                    {
                        SKImage result = CreateSKImage(stream, out Fehlermeldung, out SKSizeI OriginalGroesse, RenderSize);
                        if (result != null)
                        {
                            // The original size and the parent's post-processing apply only to a
                            // successful decode; PostProcessImage may replace the image passed by
                            // reference.
                            m_OriginalGroesse = OriginalGroesse;
                            m_Parent.PostProcessImage(ref result);
                        }
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole stream into SKData and reports the pixel size from the codec. The image
        /// is decoded and re-encoded only when a render size is requested or the EXIF origin is not
        /// TopLeft; the bitmap is then rotated or scaled, encoded as JPEG at quality 90, and an
        /// image is built from that encoded data. Otherwise the image wraps the stream's own
        /// encoded data. Any exception ends up as its message in Fehlermeldung and a null result.
        /// </summary>
        public static SKImage CreateSKImage(Stream stream, out string Fehlermeldung, out SKSizeI OriginalGroesse, SKSize? RenderSize)
        {
            Fehlermeldung = null;
            OriginalGroesse = new SKSizeI(0, 0);
            if (stream == null)
            {
                return null;
            }
            try
            {
                SKData Data = null;
                using (Data = SKData.Create(stream))
                {
                    if (Data == null)
                    {
                        return null;
                    }
                    using (SKCodec codec = SKCodec.Create(Data))
                    {
                        OriginalGroesse.Width = codec.Info.Width;
                        OriginalGroesse.Height = codec.Info.Height;
                        if (codec != null)
                        {
                            if (RenderSize != null || codec.EncodedOrigin != SKEncodedOrigin.TopLeft)
                            {
                                using (SKBitmap b = SKBitmap.Decode(codec))
                                {
                                    using (SKBitmap KorrektOrientation = HandleOrientation(b, codec.EncodedOrigin, RenderSize, ref OriginalGroesse))
                                    {
                                        using (SKImage i = SKImage.FromBitmap(KorrektOrientation))
                                        {
                                            using (SKData data = i.Encode(SKEncodedImageFormat.Jpeg, 90))
                                            {
                                                return SKImage.FromEncodedData(data);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return SKImage.FromEncodedData(Data);
                }
            }
            catch (Exception e)
            {
                Fehlermeldung = e.Message;
            }
            return null;
        }

        /// <summary>
        /// Fits a cxSoll:cySoll aspect ratio into cxMax x cyMax as a double size. Example: 400 x
        /// 300 into 200 x 200 gives a factor of 1.333 and a first try of 266.67 x 200; that is too
        /// wide, so both are scaled by 0.75 to 200 x 150. A zero wanted dimension returns the
        /// maximum unchanged.
        /// </summary>
        public static void GetKorrektSize(double cxSoll, double cySoll, double cxMax, double cyMax, out double cxResult, out double cyResult)
        {
            cxResult = cxMax;
            cyResult = cyMax;
            if (cxSoll == 0 || cySoll == 0)
            {
                return;
            }

            double Faktor = cxSoll / cySoll;

            cyResult = cyMax;
            cxResult = cyMax * Faktor;

            if (cxResult > cxMax)
            {
                double F = cxMax / cxResult;
                cxResult *= F;
                cyResult *= F;
            }

        }


        #endregion

        #region Berechnungen


        /// <summary>
        /// Pixel rectangle the image is drawn into: the image's aspect ratio fitted into zoom x
        /// canvas size, anchored at the top-left and then shifted by the translation. Example: a
        /// 2000 x 1000 image on a 1080 x 1920 canvas at zoom 1 gives (0, 0, 1080, 540) before the
        /// offset.
        /// </summary>
        public SKRect CalcDrawRectInSkiaCoords()
        {
            double fMaxWidth = GetSkiaMaxAusgabeWidth();
            double fMaxHeight = GetSkiaMaxAusgabeHeight();

            SKRect InRect = new SKRect(0, 0, (float)fMaxWidth, (float)fMaxHeight);
            SKRect outRect = GetKorrektRect(new SKSize(m_Image.Width, m_Image.Height), InRect);
            outRect.Offset((float)XamarinPointToSkiaPoint(m_TranslationX), (float)XamarinPointToSkiaPoint(m_TranslationY));
            return outRect;
        }

        /// <summary>
        /// Same rectangle in view units, used by ClampTranslation to compare with Width and Height.
        /// </summary>
        private SKRect CalcDrawRectInXamarinCoords()
        {
            SKRect Result = CalcDrawRectInSkiaCoords();
            Result.Left = (float)SkiaPointToXamarinPoint(Result.Left);
            Result.Right = (float)SkiaPointToXamarinPoint(Result.Right);
            Result.Top = (float)SkiaPointToXamarinPoint(Result.Top);
            Result.Bottom = (float)SkiaPointToXamarinPoint(Result.Bottom);
            return Result;
        }

        #endregion

        #region Zeichnen

        public ImageWithZoom(IPageShowImages _Parent)
        {
            // Registration happens before the parent is set, for every instance created.
            CActiveImageWithZoomTasks.Register(this);
            SetParent(_Parent);
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Margin = new Thickness(5, 5, 5, 5);
            // All drawing, and through it the first image load, starts from this handler.
            PaintSurface += SkiaCtrl_PaintSurface;
        }

        private SKPaint GetPaintText()
        {
            return new SKPaint()
            {
                Style = SKPaintStyle.Fill,
                Color = MFColors.m_ColorForeground.ToSKColor(),
                TextSize = m_FontSizeInPixel,
                IsAntialias = true
            };
        }

        /// <summary>
        /// Each paint stores the canvas size, derives the font size, lets the parent take over
        /// drawing if it wants to, and then draws the background. After that it shows either a
        /// message, starting a load when nothing is stored yet, or the clamped image, the parent's
        /// overlay, all paths and an overshoot marker.
        /// </summary>
        protected virtual void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            //Zur Info speichern. Brauchen wir für die DPI-Berechnung
            m_SkiaDrawWidth = info.Width;
            m_SkiaDrawHeight = info.Height;

            //Zuerst mal die Schriftgröße berechnen.
            //Zweck: Ich will eine Schrift in der Skia-Anzeige haben, die genauso groß ist wie eine entsprechende Schrift im Xamarin-.Normal-Modus
            //Also beispielsweise die Überschrift
            //Die Berechnung ist eigentlich ganz einfach: Wir wissen, wie groß die Überschrift tatsächlich im Xamarin-Normal-Modus ist.
            //Da können wi/ die Schriftgröße in Pixel-Zahl für den Skia-Modus berechnen.
            if (m_XamarinFormsViewForDPI != null && m_XamarinFormsViewForDPI.Height > 0)
            {
                // Example: a reference view 30 units high, a control 600 units high and a
                // 1800-pixel canvas give faktor 1/3, so the font is 0.8 x 30 x 3 = 72 pixels,
                // matching the reference text's size on screen.
                double cyXamarinPoint = m_XamarinFormsViewForDPI.Height;
                double faktor = Height / info.Height;
                m_FontSizeInPixel = (float)(m_XamarinFormsViewForDPI_UmrechnungsFaktorHoehe * cyXamarinPoint / faktor);
            }
            else
            {
                // The fallback uses integer division: a 1080 x 1920 canvas gives min(54, 96) = 54
                // pixels.
                m_FontSizeInPixel = Math.Min(info.Width / 20, info.Height / 20);
            }


            // A true result means the parent drew the whole canvas, so nothing below runs,
            // including the loading check.
            if (m_Parent.SpecialPaintCanvas(args, this))
            {
                return;
            }



            //Holen uns die "Auszugebenden Daten".
            canvas.Clear(m_BkColor.ToSKColor());

            string Fehlermeldung;
            SKImage tmpImage;
            GetData(out Fehlermeldung, out tmpImage);

            //Wenn beide Null sind, haben wir grad noch gar nichts berechnet
            if (tmpImage == null && string.IsNullOrEmpty(Fehlermeldung))
            {
                StarteRecalcCurrentImageTask();
            }

            //Hier sind wir wenn tmpImage noch null ist.
            if (Fehlermeldung != null || tmpImage == null)
            {
                SKPaint CurrentPaint = GetPaintText();
                if (Fehlermeldung != null)
                {
                    // The text is drawn at a y of one font size because DrawText positions the
                    // baseline, which keeps the first line visible.
                    canvas.DrawText(Fehlermeldung, 0, m_FontSizeInPixel, CurrentPaint);
                }
                else if (tmpImage == null)
                {
                    canvas.DrawText(m_Parent.GetTextLadeBild(), 0, m_FontSizeInPixel, CurrentPaint);
                }
                return;
            }

            //Hier haben wir eine gültige Bildansicht, die wir zeichnen können

            T_OvershotX Overshot = ClampTranslation();
            // ClampTranslation has to run first because it may change m_TranslationX/Y, which this
            // rectangle uses.
            SKRect DrawRect = CalcDrawRectInSkiaCoords();

            SKPaint UsePixelPaint = m_Parent.GetSKPaintForDrawImage();

            canvas.DrawImage(tmpImage, DrawRect, UsePixelPaint);
            m_Parent.PostDrawImage(args, this);
            // Paths are drawn after the image and the parent's overlay, so they appear on top of
            // both.
            lock (completedPaths)
            {
                foreach (CDrawingObjectPath path in completedPaths)
                {
                    DrawPath(canvas, path);
                }
            }

            if (m_CurrentDrawingObjectPath != null)
            {
                DrawPath(canvas, m_CurrentDrawingObjectPath);
            }
            if (Overshot != T_OvershotX.None)
            {
                float cx = m_FontSizeInPixel / 2;
                SKPaint CurrentPaint = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = Colors.Blue.ToSKColor(),
                    StrokeWidth = cx,
                };
                // The marker is a vertical bar at the left edge, or at the right edge less one
                // stroke width, that shows a swipe has passed the point where another image can be
                // reached.
                float xDraw = Overshot == T_OvershotX.Left ? 0 : info.Width - CurrentPaint.StrokeWidth;

                canvas.DrawLine(xDraw, 0, xDraw, info.Height, CurrentPaint);
            }
        }


        /// <summary>
        /// Extra horizontal slack, a tenth of the view width, allowed beyond the image edge only on
        /// a side where a neighbouring image exists. With three images and index 1 both sides get
        /// the slack; at index 0 only the right side does; a single image gets none.
        /// </summary>
        private void GetZusatzTranslationX(out float OvershotLeft, out float OvershotRight)
        {
            OvershotLeft = OvershotRight = 0;

            int count = m_Parent.GetImageCount();
            float SwipeAddOn = (float)Width / 10;
            if (count > 1)
            {
                if (m_Parent.GetCurIndex() > 0)
                {
                    OvershotLeft = SwipeAddOn;
                }
                if (m_Parent.GetCurIndex() < count - 1)
                {
                    OvershotRight = SwipeAddOn;
                }
            }
        }

        /// <summary>
        /// Both conversions use the horizontal ratio of canvas pixels to view units for x and y
        /// alike. Example: 1080 pixels over 360 units is a factor of 3, so 10 units become 30
        /// pixels.
        /// </summary>
        public double XamarinPointToSkiaPoint(double p)
        {
            double f = m_SkiaDrawWidth / Width;

            return p * f;
        }
        public double SkiaPointToXamarinPoint(double p)
        {
            double f = m_SkiaDrawWidth / Width;

            return p / f;
        }

        enum T_OvershotX : int
        {
            Left, //Zeichne einen blauen Strich links
            None,
            Right, //Zeichne einen blauen Strich rechts
        }

        /// <summary>
        /// Limits the pan so the image cannot leave a gap at the top or left, or at the right or
        /// bottom when it is larger than the view, while allowing the swipe slack horizontally.
        /// Example: a 400-unit-wide view at zoom 1 with slack 40 on both sides allows x from -40 to
        /// 40. Past half the slack (below -20 or above 20) the result reports an overshoot to the
        /// right or left.
        /// </summary>
        private T_OvershotX ClampTranslation()
        {
            if (m_Image == null)
            {
                return T_OvershotX.None;
            }
            SKRect DrawRect = CalcDrawRectInXamarinCoords();

            GetZusatzTranslationX(out float OvershotLeft, out float OvershotRight);

            // When the image is narrower than the view, Width - DrawRect.Width is positive, so
            // MinX stays 0 and the image stays at the left edge apart from the slack.
            float MinX = (float)Math.Min(0.0, Width - DrawRect.Width);
            m_TranslationX = (float)Math.Max(MinX - OvershotRight, m_TranslationX);
            m_TranslationX = (float)Math.Min(OvershotLeft, m_TranslationX);

            float MinY = (float)Math.Min(0.0, Height - DrawRect.Height);

            m_TranslationY = (float)Math.Max(MinY, m_TranslationY);
            m_TranslationY = (float)Math.Min(0.0, m_TranslationY);
            if (OvershotRight > 0 && m_TranslationX < MinX - 0.5 * OvershotRight)
            {
                return T_OvershotX.Right;
            }
            else if (OvershotLeft > 0 && m_TranslationX > 0.5 * OvershotLeft)
            {
                return T_OvershotX.Left;
            }
            return T_OvershotX.None;
        }

        /// <summary>
        /// Applies a relative factor to the current zoom, for example 1.5 at zoom 2 gives 3.
        /// </summary>
        public void SetScaleFaktor(float Faktor)
        {
            SetScale(Faktor * m_CurrentZoom);
        }


        /// <summary>
        /// Scaling the translation by the same ratio as the zoom keeps the same image point at the
        /// view's top-left: zoom 1 to 2 with x = -50 gives -100. Zoom below 1 is raised to 1.
        /// </summary>
        public void SetScale(float NewScale)
        {
            if (NewScale < 1)
            {
                NewScale = 1;
            }
            float InverseFaktor = NewScale / m_CurrentZoom;
            m_TranslationX *= InverseFaktor;
            m_TranslationY *= InverseFaktor;
            m_CurrentZoom = NewScale;
            InvalidateSurface();
        }

        /// <summary>
        /// Only resets the values; callers that need a redraw use Zuruecksetzen.
        /// </summary>
        public void ZuruecksetzenZoomUndTranslationsWerte()
        {
            m_TranslationX = m_TranslationY = 0;
            m_CurrentZoom = 1;
        }

        public void Zuruecksetzen()
        {
            ZuruecksetzenZoomUndTranslationsWerte();
            InvalidateSurface();
        }

        /// <summary>
        /// Fits Size's aspect ratio into Rect, anchored at Rect's top-left, truncating the edges to
        /// whole pixels. Example: 2000 x 1000 into (0, 0, 600, 400) first tries a width of 800 at
        /// full height; that is wider than 600, so the factor 0.75 gives (0, 0, 600, 300). A
        /// zero-sized Size returns Rect unchanged.
        /// </summary>
        public static SKRect GetKorrektRect(SKSize Size, SKRect Rect)
        {
            double Faktor;
            SKRect Result = new SKRect();
            if (Size.Width == 0 || Size.Height == 0)
            {
                return Rect;
            }

            Faktor = Size.Width / (double)Size.Height;
            Result.Left = Rect.Left;
            Result.Top = Rect.Top;
            Result.Bottom = Rect.Top + Rect.Height;
            Result.Right = (float)(int)(Rect.Left + Rect.Height * Faktor);


            // A degenerate result with zero height or width is returned as is, before the width
            // check below.
            if (Result.Bottom == Result.Top
                || Result.Left == Result.Right)
            {
                return Result;
            }

            if (Result.Width > Rect.Width)
            {
                Faktor = Rect.Width / (double)Result.Width;
                Result.Bottom = (float)(int)(Rect.Top + Faktor * Result.Height);
                Result.Right = (float)(int)(Rect.Left + Faktor * Result.Width);
            }

            return Result;
        }

        /// <summary>
        /// Clearing both the image and the message makes the next paint start a fresh load;
        /// bEinpassen also resets zoom and pan.
        /// </summary>
        public void Reload(bool bEinpassen)
        {
            SetData(null, null);
            if (bEinpassen)
            {
                ZuruecksetzenZoomUndTranslationsWerte();
            }

            InvalidateSurface();
        }

        public double GetSkiaMaxAusgabeWidth()
        {
            return m_CurrentZoom * m_SkiaDrawWidth;
        }
        public double GetSkiaMaxAusgabeHeight()
        {
            return m_CurrentZoom * m_SkiaDrawHeight;
        }
        #endregion

        #region Zeichnen von Linien

        /// <summary>
        /// A touch starts a new path in the current colour. Points are stored relative to the image
        /// (0 to 1), so the path stays on the same image spot after zoom or pan.
        /// </summary>
        protected override void OnNewTouchAction_Select_Enter(SKPoint Location)
        {
            m_CurrentDrawingObjectPath = new CDrawingObjectPath();
            m_CurrentDrawingObjectPath.m_Color = m_CurrentColor;
            m_CurrentDrawingObjectPath.AddPoint(ConvertToPixel_RelToImage(Location));
            InvalidateSurface();
        }

        protected override void OnNewTouchAction_Moved(CSkiaTouchInformation Info)
        {
            if (m_CurrentDrawingObjectPath != null)
            {
                SKPoint NewPoint = ConvertToPixel_RelToImage(Info.m_CurrentLocation);
                if (m_CurrentDrawingObjectPath.m_Points.Count > 0)
                {
                    SKPoint DrawImagePt = this.ConvertFromPixel_RelToDrawImage(NewPoint);
                    SKPoint PreviousDrawImagePt = this.ConvertFromPixel_RelToDrawImage(m_CurrentDrawingObjectPath.m_Points[m_CurrentDrawingObjectPath.m_Points.Count - 1]);
                    // Points within 10 pixels of the previous point on both axes are skipped,
                    // measured on the canvas, so the spacing depends on the current zoom.
                    if (Math.Abs(DrawImagePt.X - PreviousDrawImagePt.X) < 10 && Math.Abs(DrawImagePt.Y - PreviousDrawImagePt.Y) < 10)
                    {
                        return;
                    }
                }
                m_CurrentDrawingObjectPath.AddPoint(NewPoint);
            }
            InvalidateSurface();
        }

        protected override void OnNewTouchAction_Move_Cancel()
        {
            m_CurrentDrawingObjectPath = null;
            InvalidateSurface();
        }

        /// <summary>
        /// A finished path moves to completedPaths, and the parent is marked as modified; a
        /// cancelled move discards the path instead.
        /// </summary>
        protected override void OnNewTouchAction_Move_Done()
        {
            if (m_CurrentDrawingObjectPath != null)
            {
                completedPaths.Add(m_CurrentDrawingObjectPath);
                m_CurrentDrawingObjectPath = null;
                InvalidateSurface();
                m_Parent.SetModified(true);
            }
        }


        public void ActivateFingerPaint()
        {
            AddTouchEffekt();
        }

        public bool IsFingerPaintActivated()
        {
            return this.HasTouchEffekt();
        }



        /// <summary>
        /// Maps a canvas pixel to a fraction of the current image rectangle, clamped to 0..1.
        /// Example: with the rectangle (0, 100, 1080, 910), the point (540, 505) becomes (0.5,
        /// 0.5). Without an image or with an empty rectangle the point is returned unchanged.
        /// </summary>
        public SKPoint ConvertToPixel_RelToImage(SKPoint pt)
        {
            SKPoint result = new SKPoint((float)pt.X, (float)pt.Y);
            if (m_Image != null && m_Image.Width > 0 && m_Image.Height > 0)
            {
                SKRect DrawImageRect = CalcDrawRectInSkiaCoords();
                if (DrawImageRect.Width > 0 && DrawImageRect.Height > 0)
                {
                    result.X -= DrawImageRect.Left;
                    result.X /= DrawImageRect.Width;
                    result.Y -= DrawImageRect.Top;
                    result.Y /= DrawImageRect.Height;
                    if (result.X < 0)
                    {
                        result.X = 0;
                    }
                    if (result.Y < 0)
                    {
                        result.Y = 0;
                    }
                    if (result.X > 1)
                    {
                        result.X = 1;
                    }
                    if (result.Y > 1)
                    {
                        result.Y = 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a touch position to image pixels: the 0..1 fraction times the image size, so
        /// 0.5 on a 2000-pixel-wide image gives 1000.
        /// </summary>
        public SKPoint TouchPointToImagePoint(SKPoint pt)
        {
            SKPoint result = ConvertToPixel_RelToImage(pt);
            if (m_Image != null && m_Image.Width > 0 && m_Image.Height > 0)
            {
                result.X *= m_Image.Width;
                result.Y *= m_Image.Height;
            }
            return result;
        }


        /// <summary>
        /// Inverse of TouchPointToImagePoint: image pixels become fractions, then canvas pixels
        /// inside the current image rectangle.
        /// </summary>
        public SKPoint ImagePointToTouchPoint(SKPoint pt)
        {
            if (m_Image != null && m_Image.Width > 0 && m_Image.Height > 0)
            {
                pt.X /= m_Image.Width;
                pt.Y /= m_Image.Height;
                return ConvertFromPixel_RelToDrawImage(pt);
            }
            return pt;
        }


        /// <summary>
        /// Inverse of ConvertToPixel_RelToImage, without clamping: a fraction times the rectangle
        /// size plus its top-left corner.
        /// </summary>
        public SKPoint ConvertFromPixel_RelToDrawImage(SKPoint pt)
        {
            SKPoint result = new SKPoint(pt.X, pt.Y);
            if (m_Image != null && m_Image.Width > 0 && m_Image.Height > 0)
            {
                SKRect DrawImageRect = CalcDrawRectInSkiaCoords();
                if (DrawImageRect.Width > 0 && DrawImageRect.Height > 0)
                {
                    result.X *= DrawImageRect.Width;
                    result.X += DrawImageRect.Left;
                    result.Y *= DrawImageRect.Height;
                    result.Y += DrawImageRect.Top;
                }
            }
            return result;
        }

        /// <summary>
        /// The path in progress is removed first; only when there is none does the last completed
        /// path go.
        /// </summary>
        public void ClearFingerPaint_Last()
        {
            if (m_CurrentDrawingObjectPath != null)
            {
                m_CurrentDrawingObjectPath = null;
            }
            else if (completedPaths.Count > 0)
            {
                completedPaths.RemoveAt(completedPaths.Count - 1);
            }
            InvalidateSurface();
        }

        public void ClearFingerPaint_All()
        {
            m_CurrentDrawingObjectPath = null;
            completedPaths.Clear();
            InvalidateSurface();
        }



        /// <summary>
        /// Scales a relative point to export-bitmap pixels, so markings land at the same spot
        /// whatever the bitmap's resolution.
        /// </summary>
        static SKPoint ConvertFromPixel_RelToExportImage(SKPoint pt, SKBitmap Bitmap)
        {
            SKPoint Result = new SKPoint(pt.X, pt.Y);
            if (Bitmap != null)
            {
                Result.X *= Bitmap.Width;
                Result.Y *= Bitmap.Height;
            }
            return Result;
        }

        /// <summary>
        /// Lets the one static DrawPath place relative points either on the zoomed screen image or
        /// on an export bitmap.
        /// </summary>
        delegate SKPoint T_ConvertFromPixel_RelToImageFct(SKPoint pt);


        /// <summary>
        /// Count of loads currently running across all instances, changed only through Interlocked.
        /// </summary>
        static long RunningTasks = 0;
        /// <summary>
        /// One slot shared by all instances, so only one image decodes at a time in the process.
        /// </summary>
        private static Semaphore semaphoreObject = new Semaphore(1, 1);

        /// <summary>
        /// Builds one polyline: the first point starts the path and every later one adds a line,
        /// with round caps and joins. A path with a single point has only its start point.
        /// </summary>
        private static void DrawPath(SKCanvas canvas, CDrawingObjectPath Data, float LineWidth, T_ConvertFromPixel_RelToImageFct ConvertFromPixel_RelToImageFct)
        {
            SKPaint CurrentPaint = new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                StrokeCap = SKStrokeCap.Round,
                StrokeJoin = SKStrokeJoin.Round,
                Color = Data.m_Color.ToSKColor(),
                StrokeWidth = LineWidth
            };
            SKPath path = new SKPath();
            foreach (SKPoint pt in Data.m_Points)
            {
                SKPoint DrawPoint = ConvertFromPixel_RelToImageFct(pt);
                if (path.PointCount == 0)
                {
                    path.MoveTo(DrawPoint);
                }
                else
                {
                    path.LineTo(DrawPoint);
                }
            }
            canvas.DrawPath(path, CurrentPaint);
        }


        private void DrawPath(SKCanvas canvas, CDrawingObjectPath Data)
        {
            // On screen the line width follows the font size with a minimum of 2: a 54-pixel font
            // gives about 7.7 pixels.
            DrawPath(canvas, Data, Math.Max(2, m_FontSizeInPixel / 7), ConvertFromPixel_RelToDrawImage);
        }


        #endregion

        #region Bild bearbeiten

        /// <summary>
        /// Runs on a pool thread. It chooses a render size, waits for the shared semaphore or this
        /// instance's cancel event, decodes, always releases a semaphore it acquired, stores the
        /// outcome and asks the main thread to repaint.
        /// </summary>
        private void RecalcCurrentImageNow()
        {
            Interlocked.Increment(ref RunningTasks);

            string Fehlermeldung;
            SKSize? RenderSize;
            RenderSize = null;
            // Only preview mode on a canvas larger than 320 x 240 shrinks decoding: a 1080 x 1920
            // canvas gives a render size of 320 x 240, which HandleOrientation then fits to the
            // image's aspect ratio.
            if (m_SkiaDrawWidth > 320 || m_SkiaDrawHeight > 240)
            {
                if (m_bPreviewMode)
                {
                    RenderSize = new SKSize(Math.Min(320,(float) m_SkiaDrawWidth), Math.Min(240,(float) m_SkiaDrawHeight));
                }
            }
            SKImage Image = null;

            bool bUseSemaphore = false;
            try
            {
                // WaitAny returns index 0 when the semaphore was acquired and 1 when the cancel
                // event fired; when both are available it returns the lower index, so a free
                // semaphore wins. The ManualResetEvent stays set once CancelImageLoading has run,
                // so every later wait on this instance that has to queue takes the cancel branch.
                bUseSemaphore = (WaitHandle.WaitAny(new WaitHandle[] { semaphoreObject, m_EventCancelImageLoading }) == 0);

                if (bUseSemaphore)
                {
                    Image = CreateSKImage(out Fehlermeldung, RenderSize);
                }
                else
                {
                    Fehlermeldung = "abgebrochen";
                }
            }
            catch (Exception e)
            {
                Fehlermeldung = e.Message;
            }
            finally
            {
                if (bUseSemaphore)
                {
                    semaphoreObject.Release();
                }

            }
            // The image or the message is published even after an exception, and the repaint that
            // follows shows whichever was stored.
            SetData(Fehlermeldung, Image);
            // InvalidateSurface is queued on the main thread because this method runs on a pool
            // thread.
            Device.BeginInvokeOnMainThread(() => { InvalidateSurface(); });

            Interlocked.Decrement(ref RunningTasks);
        }



        public Task StarteRecalcCurrentImageTask()
        {

            // The task is not awaited by the paint handler; the result arrives through SetData and
            // a later repaint.
            Task task = Task.Run(() => { RecalcCurrentImageNow(); });
            return task;
        }



        public void CancelImageLoading()
        {
            m_EventCancelImageLoading.Set();
        }

        public void ActivatePreviewMode()
        {
            m_bPreviewMode = true;
        }

        #endregion

        #region Verarbeitung von manuellen Eingaben

        /// <summary>
        /// Resets zoom and pan only when pinch and pan are supported; returning true tells the
        /// caller the double tap was handled.
        /// </summary>
        protected override bool OnNewTouchAction_DblClick(SKPoint Location)
        {
            if (!m_bSupportPinchPan)
            {
                return false;
            }
            m_CurrentZoom = 1;
            m_TranslationX = m_TranslationY = 0;
            InvalidateSurface();
            return true;
        }

        SKPoint m_StartTranslation;

        float m_StartZoom;

        /// <summary>
        /// The zoom and translation at gesture start are the base for every later pinch update and
        /// the values restored on cancel.
        /// </summary>
        protected override void OnNewTouchAction_PinchPan_Enter()
        {
            m_StartTranslation = new SKPoint(m_TranslationX, m_TranslationY);
            m_StartZoom = m_CurrentZoom;
            base.OnNewTouchAction_PinchPan_Enter();
        }

        protected override void OnNewTouchAction_DoPinchPan(float dx, float dy, float zoom)
        {
            // SetScale also rescales the translation, but the next two lines overwrite it, so
            // during a gesture the pan is the start translation plus the gesture offset.
            SetScale(m_StartZoom * zoom);
            m_TranslationX = m_StartTranslation.X + dx;
            m_TranslationY = m_StartTranslation.Y + dy;
            InvalidateSurface();
        }

        /// <summary>
        /// The parent is told about the new zoom only when the gesture ends, not on every update.
        /// </summary>
        protected override void OnNewTouchAction_PinchPan_Done()
        {
            m_Parent.OnZoomChanged();
            InvalidateSurface();
        }


        protected override void OnNewTouchAction_PinchPan_Cancel()
        {
            m_TranslationX = m_StartTranslation.X;
            m_TranslationY = m_StartTranslation.Y;
            m_CurrentZoom = m_StartZoom;
            InvalidateSurface();
        }


        #endregion


        /// <summary>
        /// The chosen colour applies only to paths started afterwards; existing paths keep their
        /// own m_Color.
        /// </summary>
        public void OnSelectColor(PageBaseWithProgress Parent)
        {
            CDialogColorPicker CurrentColorPicker = new CDialogColorPicker(m_CurrentColor, "Zeichenfarbe");
            CurrentColorPicker.OnSelItem += (object o, Microsoft.Maui.Graphics.Color e) =>
            {
                m_CurrentColor = e;
            };
            Parent.ShowDialog(CurrentColorPicker);
        }

        //(bool)true, the Image has been changed, but not saved
        //(bool)false, nothing has been done
        public async Task<bool> OnErase(PageBaseWithProgress Parent)
        {
            List<CAction> MenuItems = new List<CAction>();

            // A path still in progress counts as one more marking when its point list is
            // non-empty.
            int Anzahl = completedPaths.Count;
            if (m_CurrentDrawingObjectPath != null && m_CurrentDrawingObjectPath.m_XmlPoints.m_Points.Count > 0)
            {
                Anzahl++;
            }
            if (Anzahl == 0)
            {
                await Parent.DisplayAlert("Information", "Keine manuellen Markierungen zum Löschen vorhanden", "OK");
                return false;
            }



            // With one marking a single delete-all action is offered; with more, the user can
            // remove only the last one or all of them. True is returned only when an action ran.
            if (Anzahl == 1)
            {
                MenuItems.Add(new CAction(new Command(() =>
                {
                    ClearFingerPaint_All();
                }), "Lösche Markierung"));
            }
            else
            {
                MenuItems.Add(new CAction(new Command(() =>
                {
                    ClearFingerPaint_Last();
                }),"Lösche letzte Markierung"));

                MenuItems.Add(new CAction(new Command(() =>
                {
                    ClearFingerPaint_All();
                }), "Lösche alle Markierungen"));
            }



            CAction action = await CAction.SelectActionAlsoIfOne( MenuItems, Parent, "Option");
            if( action != null)
            {
                action.DoAction(null);
                return true;
            }
            return false;

        }


        /// <summary>
        /// Opens the file through MFFSFileSystem and hands the stream to the stream overload. Any
        /// exception while opening or converting returns false, and the extension is always "jpg".
        /// </summary>
        public static bool GetImageMitMarkierungAsBase64(List<CDrawingObjectPath> Markierungen, string ImageFilename, CFotoDokuOptions FotoDokuOptions, out string strBase64, out string strExtension)
        {
            strBase64 = "";
            strExtension = "jpg";
            try
            {
                using (Stream stream = MFFSFileSystem.GetFile(ImageFilename).OpenRead())
                {
                    return GetImageMitMarkierungAsBase64(Markierungen, stream, FotoDokuOptions, out strBase64);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }


        /// <summary>
        /// Decodes the stream upright and at full size. When the options say BeiBedarfVerkleinern
        /// and either side exceeds m_MaxBreiteHoehe, it resizes to fit a square of that size and
        /// encodes as JPEG with m_JPGQuality. Example: 4000 x 2000 with a maximum of 1000 becomes
        /// 1000 x 500. Otherwise ExportData stays null and only the decoded image is returned; a
        /// failed decode returns null.
        /// </summary>
        public static CSKImageDataFromStream GetSKDataFromStream(Stream inStream, CFotoDokuOptions FotoDokuOptions, out SKSizeI OriginalGroesse)
        {
            string Fehlermeldung;

            SKData ExportData = null;

            SKImage Image = ImageWithZoom.CreateSKImage(inStream, out Fehlermeldung, out OriginalGroesse, null);
            if (Image == null)
            {
                return null;
            }
            if (FotoDokuOptions != null && FotoDokuOptions.m_Local.m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern)
            {
                if (OriginalGroesse.Height > FotoDokuOptions.m_Local.m_MaxBreiteHoehe || OriginalGroesse.Width > FotoDokuOptions.m_Local.m_MaxBreiteHoehe)
                {
                    using (SKBitmap bitmap = SKBitmap.FromImage(Image))
                    {
                        if (bitmap != null)
                        {
                            // The comparison uses the size after orientation correction, which
                            // matches the upright decoded image.
                            SKRect KorrekteZielRect = ImageWithZoom.GetKorrektRect(new SKSize(OriginalGroesse.Width, OriginalGroesse.Height), new SKRect(0, 0, FotoDokuOptions.m_Local.m_MaxBreiteHoehe, FotoDokuOptions.m_Local.m_MaxBreiteHoehe));

                            using (SKBitmap scaledBitmap = bitmap.Resize(new SKImageInfo((int)KorrekteZielRect.Width, (int)KorrekteZielRect.Height), SKFilterQuality.High))
                            {
                                if (scaledBitmap != null)
                                {
                                    SKImage image = SKImage.FromBitmap(scaledBitmap);


                                    if (image != null)
                                    {
                                        ExportData = image.Encode(SKEncodedImageFormat.Jpeg, FotoDokuOptions.m_Local.m_JPGQuality);
                                        Image = image;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return new CSKImageDataFromStream(Image, ExportData);
        }

        /// <summary>
        /// Draws the markings onto the possibly shrunk image with a fixed line width of 4 pixels,
        /// each relative point scaled to bitmap pixels, then encodes as JPEG at quality 90 and
        /// returns the bytes as Base64. Every failure, including exceptions, yields false with an
        /// empty string.
        /// </summary>
        public static bool GetImageMitMarkierungAsBase64(List<CDrawingObjectPath> Markierungen, Stream inStream, CFotoDokuOptions FotoDokuOptions, out string strBase64)
        {

            strBase64 = "";
            try
            {
                SKSizeI OriginalGroesse;

                using (CSKImageDataFromStream Image = GetSKDataFromStream(inStream, FotoDokuOptions, out OriginalGroesse))
                {
                    if (Image.m_SKImage == null)
                    {
                        return false;
                    }
                    using (SKBitmap Bitmap = SKBitmap.FromImage(Image.m_SKImage))
                    {
                        if (Bitmap == null)
                        {
                            return false;
                        }

                        using (var canvas = new SKCanvas(Bitmap))
                        {
                            // The lambda captures this Bitmap, so relative points map to its pixel
                            // size rather than to the screen rectangle.
                            T_ConvertFromPixel_RelToImageFct ConvertFromPixel_RelToImageFct = (SKPoint pt) => { return ConvertFromPixel_RelToExportImage(pt, Bitmap); };

                            foreach (CDrawingObjectPath data in Markierungen)
                            {
                                DrawPath(canvas, data, 4, ConvertFromPixel_RelToImageFct);
                            }


                            using (var img = SKImage.FromBitmap(Bitmap))
                            {
                                if (img == null)
                                {
                                    return false;
                                }
                                using (var ExportData = img.Encode(SKEncodedImageFormat.Jpeg, 90))
                                {
                                    if (ExportData == null)
                                    {
                                        return false;
                                    }

                                    strBase64 = System.Convert.ToBase64String(ExportData.ToArray());
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
