/*
 * Lets the user edit a JPEG held as a Base64 string or read from a file: draw freehand markings,
 * pick a colour, erase, crop and resize, then hand the result to the subclass through OnNewData
 * when OK is confirmed. GetImage is the single image source for every step, and a crop or resize
 * replaces m_JpgGrafikBase64 with the re-encoded image, so later reads use the edited image
 * instead of the file. Cropping runs on PageCropImage, whose CropImageCanvas keeps a crop
 * rectangle in fractions of the image and drags it by eight handles. After cropping, the marking
 * points are mapped into the new image so they stay over the same pixels.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Gestures;
using ObbeNex.AlmeNo;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ObbeNex.Pages
{
    /// <summary>
    /// Subclasses supply OnNewData and receive either a Base64 JPEG with the markings drawn in and
    /// no path list, or the unchanged image data plus the markings as separate paths.
    /// </summary>
    public abstract class PageBearbeiteGrafikFromBase64OrFile : PageShowImages
    {
        private PageOkCancelHelper   m_OkCancelHelper;
        protected string             m_JpgGrafikBase64;
        protected string             m_Filename; // Die filename wird aber nur übergeben, falls m_JpgGrafikBase64 null ist.
        protected abstract void      OnNewData(string strBase64, string Filename, List<CDrawingObjectPath>? completedPaths);
        /// <summary>
        /// When true and markings exist, OK draws them into the JPEG; when false, or when there are
        /// no markings, the original image data goes out together with the path list.
        /// </summary>
        public    bool               m_bIntegriereMarkierungGleichInBild = true;

        public PageBearbeiteGrafikFromBase64OrFile(string _JpgGrafikBase64, string _Filename) : base(null)
        {
            // OK and cancel are routed through the helper, which calls OnUpdateData on
            // confirmation; SetModified is forwarded to the same helper.
            m_OkCancelHelper   = new PageOkCancelHelper(this, OnUpdateData);
            m_Image.m_bSupportMove = true;
            m_JpgGrafikBase64  = _JpgGrafikBase64;
            m_Filename         = _Filename;
        }
        /// <summary>
        /// Returns a new stream on each call, which the caller disposes. The Base64 data wins over
        /// the file name, and null comes back when both are empty.
        /// </summary>
        public override Stream? GetImage()
        {
            // Die filename wird aber nur übergeben, falls m_JpgGrafikBase64 null ist.
            if (!String.IsNullOrEmpty(m_JpgGrafikBase64))
            {
                return new MemoryStream(Convert.FromBase64String(m_JpgGrafikBase64));
            }
            if (!String.IsNullOrEmpty(m_Filename))
            {
                return MFFSFileSystem.GetFile(m_Filename).OpenRead();
            }
            return null;
        }
        protected virtual void AddDefaultBearbeitenShortcutMenueEintraege()
        {
            AddShortcutImageButton("ic_choose_color.png", OnSelectColor);
            AddShortcutImageButton("ic_eraser.png", OnErase);
        }
        protected virtual void AddExtendedBearbeitenShortcutMenueEintraege()
        {
            AddShortcutImageButton("CropIconWhite.png", OnCrop);
            AddShortcutImageButton("ResizeWhite.png", OnResize);
        }
        protected virtual void AddBearbeitenShortcutMenueEintraege()
        {
            AddDefaultBearbeitenShortcutMenueEintraege();
            AddExtendedBearbeitenShortcutMenueEintraege();
        }
        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            AddBearbeitenShortcutMenueEintraege();
        }
        /// <summary>
        /// The touch effect is removed while the base class rebuilds the UI and added again once
        /// the rebuild is done.
        /// </summary>
        protected override void UpdateUI()
        {
            m_Image.RemoveTouchEffekt();
            base.UpdateUI();
            m_Image.AddTouchEffekt();
        }
        private void OnSelectColor()
        {
            m_Image.OnSelectColor(this);
        }
        private async void OnErase()
        {
            // OnErase reports whether anything was removed; only then is the page marked as
            // modified.
            if (await m_Image.OnErase(this))
            {
                SetModified();
            }
        }
        /// <summary>
        /// Runs on OK. With markings to integrate, a fresh image stream is rendered together with
        /// the paths into a new Base64 JPEG; if rendering fails, an error result is returned and
        /// OnNewData is not called.
        /// </summary>
        protected virtual Task<CSuccessResult> OnUpdateData()
        {
            if (m_bIntegriereMarkierungGleichInBild && m_Image.completedPaths.Count > 0) // Falls keine Markierungen sind das die Ursprungsbilder.
            {
                using (var Picture = GetImage())
                {
                    if (!ImageWithZoom.GetImageMitMarkierungAsBase64(m_Image.completedPaths, Picture, CFotoDokuOptions.Current, out var strJpgGrafikBase64Neu))
                    {
                        return Task.FromResult(CSuccessResult.Fehler("Freihandzeichnung kann nicht ntegriert werden."));
                    }
                    OnNewData(strJpgGrafikBase64Neu, m_Filename, null);
                }
            }
            else
            {
                OnNewData(m_JpgGrafikBase64, m_Filename, m_Image.completedPaths);
            }
            return Task.FromResult(CSuccessResult.OK());
        }

        public override void SetModified(bool bModified = true)
        {
            m_OkCancelHelper.SetModified(bModified);
        }
        /**********************************************************/
        /************* Croping ************************************/
        /**********************************************************/
        private void OnCrop()
        {

            // Crop and resize both need the image's pixel size, so an image without a known size
            // only gets an information message.
            if (m_Image.m_OriginalGroesse.Width <= 0 || m_Image.m_OriginalGroesse.Height <= 0)
            {
                DisplayAlert("Information", "Das Bild liefert keine Information über seine Ausdehnung.", "Ok");
                return;
            }
            // The crop page receives this page as parent and as image provider, and calls
            // OnPictureCropped with the chosen rectangle in image pixels.
            StartNewPage(new PageCropImage(this, this, OnPictureCropped));
        }

        /// <summary>
        /// The new bitmap gets the size of the chosen rectangle, and only that source region is
        /// drawn into it. Example: cropping (200,100)-(600,400) from a 1000x800 image yields a
        /// 400x300 image.
        /// </summary>
        private CSuccessResult OnPictureCropped(SKRectI rcAusschnitt)
        {
            return OnPictSizeChanged_H(rcAusschnitt.Size, (surface, SrcBitmap, szNew) =>
            {
                surface.DrawBitmap(SrcBitmap, rcAusschnitt, new SKRect(0, 0, szNew.Width, szNew.Height));
                return;
            },
            (OldBitmap, NewBitmap)=>
            {
                // Runs after drawing, and while the old bitmap is still open, because its width
                // and height are needed to turn the normalized points back into pixels.
                RecalcFingerPaintCoord(OldBitmap, rcAusschnitt);
                return;
            });
        }
        /// <summary>
        /// Marking points are stored as fractions of the image size. Each one is converted to a
        /// pixel of the old image, shifted by the crop origin, clamped to the crop area, and
        /// normalized again. Example: old width 1000, X 0.5 gives pixel 500; with crop left 200 and
        /// width 400 that becomes 300, so X becomes 0.75. A point at pixel 100 would clamp to 0.
        /// </summary>
        private void RecalcFingerPaintCoord(SKBitmap OldBitmap, SKRectI rcAusschnitt)
        {
            // Guards the divisions below against zero or negative crop sizes.
            if (rcAusschnitt.Width <= 0)
            {
                return;
            }
            if (rcAusschnitt.Height <= 0)
            {
                return;
            }

            // Points outside the crop are moved onto its nearest edge rather than removed, so
            // every path keeps all of its points.
            foreach (var Path in m_Image.completedPaths)
            {
                for (int i=0; i < Path.m_Points.Count; i++)
                {
                    SKPoint Pt = Path.m_Points[i];
                    int iPixelX = (int)(0.5 + (Pt.X * OldBitmap.Width));
                    int iPixelY = (int)(0.5 + (Pt.Y * OldBitmap.Height));
                    iPixelX = iPixelX - rcAusschnitt.Left;
                    iPixelY = iPixelY - rcAusschnitt.Top;
                    if (iPixelX < 0)
                    {
                        iPixelX = 0;
                    }
                    if (iPixelX > rcAusschnitt.Width)
                    {
                        iPixelX = rcAusschnitt.Width;
                    }
                    if (iPixelY < 0)
                    {
                        iPixelY = 0;
                    }
                    if (iPixelY > rcAusschnitt.Height)
                    {
                        iPixelY = rcAusschnitt.Height;
                    }
                    Pt.X = 1f * iPixelX / rcAusschnitt.Width;
                    Pt.Y = 1f*  iPixelY / rcAusschnitt.Height;
                    Path.m_Points[i] = Pt;
                }
            }
        }

        /**********************************************************/
        /************* Resizing ***********************************/
        /**********************************************************/
        private void OnResize()
        {

            if (m_Image.m_OriginalGroesse.Width <=0 || m_Image.m_OriginalGroesse.Height <= 0)
            {
                DisplayAlert("Information", "Das Bild liefert keine Information über seine Ausdehnung.", "Ok");
                return;
            }
            // The dialog calls OnPictSizeChanged with the requested size in pixels.
            ShowDialog(new CDialogResizeImage(m_Image.m_OriginalGroesse, OnPictSizeChanged ));
            return;
        }
        /// <summary>
        /// Shared by crop and resize. It decodes the current image, draws it into a new bitmap of
        /// size sz using DrawAction, lets RecalcAction adjust the markings, and re-encodes the
        /// result as JPEG at quality 90. Any exception leaves bIsOk false, and the caller then gets
        /// the failure message instead of the exception.
        /// </summary>
        private CSuccessResult OnPictSizeChanged_H(SKSizeI sz, Action<SKCanvas, SKBitmap, SKSizeI> DrawAction, Action<SKBitmap, SKBitmap>? RecalcAction)
        {
            bool bIsOk = false;
            try
            {
                using (var MemStream = GetImage())
                using (var Data = SKData.Create(MemStream))
                using (var Codec = SKCodec.Create(Data))
                using (var OldBitmap = SKBitmap.Decode(Codec))
                {
                    var bitmap = new SKBitmap(sz.Width, sz.Height);
                    using (var surface = new SKCanvas(bitmap))
                    {
                        DrawAction?.Invoke(surface, OldBitmap, sz);
                        RecalcAction?.Invoke(OldBitmap, bitmap);
                        using (var newdata = bitmap.Encode(SKEncodedImageFormat.Jpeg, 90))
                        {
                            // From here on GetImage returns this edited image instead of the file,
                            // and a later OnUpdateData passes it on.
                            m_JpgGrafikBase64 = Convert.ToBase64String(newdata.ToArray());
                            bIsOk = true;
                            SetModified();
                            m_Image.Reload(true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            if (!bIsOk)
            {
                return CSuccessResult.Fehler("Die Bildgröße konnte nicht geändert werden.");
            }
            return CSuccessResult.OK();
        }

        /// <summary>
        /// Resize stretches the whole image into the new size. No point recalculation is needed,
        /// because markings are stored as fractions per axis and keep their relative position.
        /// </summary>
        private CSuccessResult OnPictSizeChanged(SKSizeI sz)
        {
            return OnPictSizeChanged_H(sz, (surface, SrcBitmap, szNew) =>
                {
                    surface.DrawBitmap(SrcBitmap, new SKRect(0, 0, szNew.Width, szNew.Height));
                    return;
                }, null);
        }
    }
    /// <summary>
    /// One drag handle of the crop rectangle. Its role on each axis (start edge, middle, or end
    /// edge) decides which rectangle edges it moves. m_LastDrawCoord holds where it was last
    /// painted in canvas coordinates, and the hit test uses that value.
    /// </summary>
    class CDragItemPosition
    {
        internal T_CoordPos m_XPos;
        internal T_CoordPos m_YPos;
        internal SKPoint m_LastDrawCoord;
        internal CDragItemPosition(T_CoordPos _XPos, T_CoordPos _YPos)
        {
            m_XPos = _XPos;
            m_YPos = _YPos;
        }
        /// <summary>
        /// Copies only the two axis roles; m_LastDrawCoord keeps its default until the next paint.
        /// </summary>
        internal CDragItemPosition(CDragItemPosition Other)
        {
            m_XPos = Other.m_XPos;
            m_YPos = Other.m_YPos;
        }
        /// <summary>
        /// Example: for the rectangle (10,20)-(110,220), a handle with roles (Middle, End) lies at
        /// (60,220).
        /// </summary>
        internal SKPoint CalcCoord(SKRect rc)
        {
            return new SKPoint(CalcCoord(m_XPos, rc.Left, rc.Right), CalcCoord(m_YPos, rc.Top, rc.Bottom));
        }
        static float CalcCoord(T_CoordPos pos, float start, float end)
        {
            switch(pos)
            {
                case T_CoordPos.Start: return start;
                case T_CoordPos.Middle: return (start + end) / 2;
                case T_CoordPos.End: return end;
            }
            // Any value not matched by the switch falls back to the start coordinate.
            return start;
        }
    }
    class CDragRectanglePositions
    {
        /// <summary>
        /// Eight handles: the four corners and the four edge midpoints. The centre combination
        /// (Middle, Middle) is not among them, so it cannot be found by GetDragItemPosition.
        /// </summary>
        internal CDragItemPosition[] m_Positions = new CDragItemPosition[]
        {
            new CDragItemPosition(T_CoordPos.Start, T_CoordPos.Start),
            new CDragItemPosition(T_CoordPos.Middle, T_CoordPos.Start),
            new CDragItemPosition(T_CoordPos.End, T_CoordPos.Start),

            new CDragItemPosition(T_CoordPos.Start, T_CoordPos.Middle),
            new CDragItemPosition(T_CoordPos.End, T_CoordPos.Middle),

            new CDragItemPosition(T_CoordPos.Start, T_CoordPos.End),
            new CDragItemPosition(T_CoordPos.Middle, T_CoordPos.End),
            new CDragItemPosition(T_CoordPos.End, T_CoordPos.End),
        };
    }
    /// <summary>
    /// Canvas for the crop page: shows the image with move support only, dims the area outside the
    /// crop rectangle, and lets the handles be dragged.
    /// </summary>
    class CropImageCanvas : ImageWithZoom
    {
        internal                  PageCropImage m_Parent;
        /// <summary>
        /// The committed crop rectangle in fractions of the image, starting at the central 60
        /// percent on each axis.
        /// </summary>
        internal                  SKRect m_rcAusschnitt = new SKRect(0.2f, 0.2f, 0.8f, 0.8f);

        /// <summary>
        /// Working copy edited during a drag. It is copied into m_rcAusschnitt only when the drag
        /// ends with a valid size.
        /// </summary>
        private                   SKRect m_rcCurrentAuschnitt;
        internal                  CDragRectanglePositions m_rcPositions = new CDragRectanglePositions();
        private                   CDragItemPosition? m_CurrentDragItemPosition = null;
        internal float            m_DragPosRectangleSize;
        internal CropImageCanvas(PageCropImage _Parent) : base(_Parent.m_ShowImages)
        {
            m_bSupportMove = true;
            m_bSupportRotate = false;
            m_bSupportPinchPan = false;
            m_Parent = _Parent;
        }
        protected override void OnNewTouchAction_Select_Enter(SKPoint Location)
        {
            OnNewTouchAction_SelectorMove_Enter(Location);
        }
        protected override void OnNewTouchAction_Move_Enter(SKPoint Location)
        {
            OnNewTouchAction_SelectorMove_Enter(Location);
        }
        /// <summary>
        /// Hit test against the handle positions from the last paint. A touch counts if it lies
        /// within twice the handle radius; with a font size of 30 pixels the radius is 15, so the
        /// hit distance is 30. The first handle that matches wins, and the working rectangle is
        /// reset to the committed one.
        /// </summary>
        void OnNewTouchAction_SelectorMove_Enter(SKPoint Location)
        {
            CDragItemPosition? DragItemPos = null;
            var fDistSquare = 4 * m_DragPosRectangleSize * m_DragPosRectangleSize;
            for (int i = 0; i < m_rcPositions.m_Positions.Length; i++)
            {
                var Pos = m_rcPositions.m_Positions[i];
                if (Math.Pow(Pos.m_LastDrawCoord.X - Location.X, 2) + Math.Pow(Pos.m_LastDrawCoord.Y - Location.Y, 2) < fDistSquare)
                {
                    DragItemPos = Pos;
                    m_rcCurrentAuschnitt = m_rcAusschnitt;
                    break;
                }
            }
            if (DragItemPos != m_CurrentDragItemPosition)
            {
                m_CurrentDragItemPosition = DragItemPos;
                InvalidateSurface();
            }
        }
        /// <summary>
        /// Finds the handle with the given roles; for a combination missing from the table, a new
        /// unattached handle at (Start, Start) is returned.
        /// </summary>
        CDragItemPosition GetDragItemPosition(T_CoordPos x, T_CoordPos y)
        {
            for (int i = 0; i < m_rcPositions.m_Positions.Length; i++)
            {
                var Pos = m_rcPositions.m_Positions[i];
                if (Pos.m_XPos == x && Pos.m_YPos == y)
                {
                    return Pos;
                }
            }
            return new CDragItemPosition(T_CoordPos.Start, T_CoordPos.Start);
        }
        /// <summary>
        /// Moves the edges that the active handle controls to the touch point, which is converted
        /// into the same fractional units as the rectangle. If the touch passes the opposite edge,
        /// the handle role switches to the mirrored one, so the touch then moves the other edge
        /// instead of making the width or height negative.
        /// </summary>
        protected override void OnNewTouchAction_Moved(CSkiaTouchInformation Info)
        {
            if (m_CurrentDragItemPosition != null)
            {
                var PixelCoord_RelToImage = ConvertToPixel_RelToImage(Info.m_CurrentLocation);
                if (PixelCoord_RelToImage.X < m_rcCurrentAuschnitt.Left && m_CurrentDragItemPosition.m_XPos == T_CoordPos.End)
                {
                    m_CurrentDragItemPosition = GetDragItemPosition(T_CoordPos.Start, m_CurrentDragItemPosition.m_YPos);
                }
                if (PixelCoord_RelToImage.X > m_rcCurrentAuschnitt.Right && m_CurrentDragItemPosition.m_XPos == T_CoordPos.Start)
                {
                    m_CurrentDragItemPosition = GetDragItemPosition(T_CoordPos.End, m_CurrentDragItemPosition.m_YPos);
                }
                if (PixelCoord_RelToImage.Y < m_rcCurrentAuschnitt.Top && m_CurrentDragItemPosition.m_YPos == T_CoordPos.End)
                {
                    m_CurrentDragItemPosition = GetDragItemPosition(m_CurrentDragItemPosition.m_XPos, T_CoordPos.Start);
                }
                if (PixelCoord_RelToImage.Y > m_rcCurrentAuschnitt.Bottom && m_CurrentDragItemPosition.m_YPos == T_CoordPos.Start)
                {
                    m_CurrentDragItemPosition = GetDragItemPosition(m_CurrentDragItemPosition.m_XPos, T_CoordPos.End);
                }

                if (m_CurrentDragItemPosition.m_XPos == T_CoordPos.Start)
                {
                    m_rcCurrentAuschnitt.Left = PixelCoord_RelToImage.X;
                }
                else if (m_CurrentDragItemPosition.m_XPos == T_CoordPos.End)
                {
                    m_rcCurrentAuschnitt.Right = PixelCoord_RelToImage.X;
                }
                if (m_CurrentDragItemPosition.m_YPos == T_CoordPos.Start)
                {
                    m_rcCurrentAuschnitt.Top = PixelCoord_RelToImage.Y;
                }
                else if (m_CurrentDragItemPosition.m_YPos == T_CoordPos.End)
                {
                    m_rcCurrentAuschnitt.Bottom = PixelCoord_RelToImage.Y;
                }
                InvalidateSurface();
            }
        }
        protected override void OnNewTouchAction_Select_Cancel()
        {
            Done();
        }
        protected override void OnNewTouchAction_Select_Done(SKPoint Location)
        {
            Done();
        }
        protected override void OnNewTouchAction_Move_Cancel()
        {
            Done();
        }
        /// <summary>
        /// Only a finished move commits the working rectangle, and only a valid one; cancel and
        /// select-done just drop the active handle.
        /// </summary>
        protected override void OnNewTouchAction_Move_Done()
        {
            if (HabeGueltigeNeueGroesse(m_rcCurrentAuschnitt))
            {
                m_Parent.m_OkCancelHelper.SetModified();
                m_rcAusschnitt = m_rcCurrentAuschnitt;
            }
            Done();
        }
        void Done()
        {
            m_CurrentDragItemPosition = null;
            InvalidateSurface();
        }
        /// <summary>
        /// Drawing order: base image, then four translucent white strips around the crop area, then
        /// the outline with a circle for each handle. The handle radius is half the font size in
        /// pixels, and the handle positions saved here feed the next hit test.
        /// </summary>
        protected override void SkiaCtrl_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            base.SkiaCtrl_PaintSurface(sender, args);
            m_DragPosRectangleSize = m_FontSizeInPixel /2;
            // While dragging, the uncommitted working rectangle is shown, so the user sees the
            // live result.
            SKRect rc = (m_CurrentDragItemPosition != null) ? m_rcCurrentAuschnitt : m_rcAusschnitt;
            SKPoint p1 = ConvertFromPixel_RelToDrawImage(new SKPoint(rc.Left, rc.Top));
            SKPoint p2 = ConvertFromPixel_RelToDrawImage(new SKPoint(rc.Right, rc.Bottom));
            var drawRc = new SKRect(p1.X, p1.Y, p2.X, p2.Y);
            if (m_Image != null && m_Image.Width>0 && m_Image.Height>0)
            {
                var rcDraw = CalcDrawRectInSkiaCoords();
                var rcGrayPaints= new SKRect[]
                {
                    new  SKRect(rcDraw.Left, rcDraw.Top,    rcDraw.Right, drawRc.Top),
                    new  SKRect(rcDraw.Left, drawRc.Bottom, rcDraw.Right, rcDraw.Bottom),
                    new  SKRect(rcDraw.Left, drawRc.Top,    drawRc.Left,  drawRc.Bottom),
                    new  SKRect(drawRc.Right, drawRc.Top,   rcDraw.Right, drawRc.Bottom),
                };
                var GrayColor = new SKColor(255, 255, 255, 164);

                var GrayPaint = new SKPaint()
                {
                    Style = SKPaintStyle.Fill,
                    Color = GrayColor
                };
                foreach (var rcGrayPaint in rcGrayPaints)
                {
                    args.Surface.Canvas.DrawRect(rcGrayPaint, GrayPaint);
                }
            }

            var path = new SKPath();
            path.AddRect(drawRc, SKPathDirection.Clockwise);
            for (int j = 0; j < m_rcPositions.m_Positions.Length; j++)
            {
                var item = m_rcPositions.m_Positions[j];
                item.m_LastDrawCoord = item.CalcCoord(drawRc);
                path.AddCircle(item.m_LastDrawCoord.X, item.m_LastDrawCoord.Y, m_DragPosRectangleSize, SKPathDirection.Clockwise);
            }
            Color RahmenFarbe;
            // Red marks a rectangle that would be rejected on OK, violet an active drag, and blue
            // a valid, idle state.
            if (!HabeGueltigeNeueGroesse(rc))
            {
                RahmenFarbe = MFColors.m_GetRedColor;
            }
            else
            {
                RahmenFarbe = (m_CurrentDragItemPosition != null) ? MFColors.m_GetVioletColor : MFColors.m_GetBlueColor;
            }
            var paint = new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                StrokeCap = SKStrokeCap.Round,
                StrokeJoin = SKStrokeJoin.Round,
                Color = RahmenFarbe.ToSKColor(),
                StrokeWidth = Math.Max(2, m_FontSizeInPixel / 7),
            };

            args.Surface.Canvas.DrawPath(path, paint);
        }
        internal bool HabeGueltigeNeueGroesse()
        {
            return HabeGueltigeNeueGroesse(m_rcAusschnitt);
        }
        /// <summary>
        /// Checks in percent (fraction times 100) with a tolerance argument of 0.001. The rectangle
        /// must lie inside the image, be more than 1 percent wide and high, not reach 99 percent on
        /// both axes at once, and have left before right and top before bottom. Example: (0.2, 0.2,
        /// 0.8, 0.8) passes, while (0, 0, 1, 1) fails because nothing would be cut away.
        /// </summary>
        internal static bool HabeGueltigeNeueGroesse(SKRect rc)
        {
            if (CCompare.Compare(rc.Left * 100, 0, 0.001) < 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Right * 100, 100, 0.001) > 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Top * 100, 0, 0.001) < 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Bottom * 100, 100, 0.001) > 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Width * 100, 1, 0.001) <= 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Height * 100, 1, 0.001) <= 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Width * 100, 99, 0.001) >= 0 && CCompare.Compare(rc.Height * 100, 99, 0.001) >= 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Left * 100, rc.Right * 100, 0.001) >= 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Top * 100, rc.Bottom * 100, 0.001) >= 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Right * 100, rc.Left * 100, 0.001) <= 0)
            {
                return false;
            }
            if (CCompare.Compare(rc.Bottom * 100, rc.Top * 100, 0.001) <= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Converts the committed fractions into rounded pixel coordinates. Example: on a 1000x800
        /// image, (0.2, 0.2, 0.8, 0.8) gives (200, 160, 800, 640). Without an image the result is
        /// an empty rectangle.
        /// </summary>
        internal SKRectI GetAusschnittInBildKoordinaten()
        {
            if (m_Image == null)
            {
                return new SKRectI(0, 0, 0, 0);
            }
            return new SKRectI
                (
                (int)(0.5 + (m_rcAusschnitt.Left * m_Image.Width)),
                (int)(0.5 + (m_rcAusschnitt.Top * m_Image.Height)),
                (int)(0.5 + (m_rcAusschnitt.Right * m_Image.Width)),
                (int)(0.5 + (m_rcAusschnitt.Bottom * m_Image.Height))
                );
        }
    }

    /// <summary>
    /// Page that hosts the crop canvas. On OK it validates the committed rectangle and passes it in
    /// image pixels to the callback given by the editing page.
    /// </summary>
    public class PageCropImage : ObbeNex.DocView.CBaseView
    {
        internal             PageBaseWithProgress m_Parent;
        internal             IPageShowImages      m_ShowImages;
        public delegate      CSuccessResult       T_OnPictureCropped(SKRectI rcAusschnitt);
        private              T_OnPictureCropped   m_OnPictureCropped;
        internal             PageOkCancelHelper   m_OkCancelHelper;
        private              CropImageCanvas      m_Image;
        public PageCropImage(PageBaseWithProgress _Parent, IPageShowImages _ShowImages, T_OnPictureCropped _OnPictureCropped)
        {
            m_Parent           = _Parent;
            m_ShowImages       = _ShowImages;
            m_OnPictureCropped = _OnPictureCropped;
            m_Image            = new CropImageCanvas(this);
            m_OkCancelHelper   = new PageOkCancelHelper(this, OnUpdateData);
        }
        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
             Parent.Add(m_Image);
        }
        /// <summary>
        /// The touch effect is attached only while the page is visible and is removed again when it
        /// disappears.
        /// </summary>
        protected override void OnAppearing()
        {
            m_Image.AddTouchEffekt();
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            m_Image.RemoveTouchEffekt();
            base.OnDisappearing();
        }
        /// <summary>
        /// The callback's result becomes the OK result, so a failing crop is reported through this
        /// page. Without a callback, OK succeeds without any change.
        /// </summary>
        protected Task<CSuccessResult> OnUpdateData()
        {
            if (!m_Image.HabeGueltigeNeueGroesse())
            {
                return Task.FromResult(CSuccessResult.Fehler("Die neue Größe ist ungültig."));
            }
            if (m_OnPictureCropped != null)
            {
                return Task.FromResult(m_OnPictureCropped.Invoke(m_Image.GetAusschnittInBildKoordinaten()));
            }
            return Task.FromResult(CSuccessResult.OK());
        }
    }
}
