/*
 * Declares what an image control asks its owner for: a label, text, an image stream, count, index,
 * paint hooks and change notifications.
 */
using ObbeNex.Base;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace ObbeNex.Controls
{
    public interface IPageShowImages
    {
        CLabel GetUeberschriftLabel();
        string GetTextLadeBild();
        System.IO.Stream GetImage();
        int GetImageCount();
        int GetCurIndex();
        void OnZoomChanged();
        void OnButtonClicked(bool bIncr);
        void SetModified(bool bModified = true);
        bool SpecialPaintCanvas(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage);
        void PostDrawImage(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage);
        /// <summary>
        /// The ref parameter lets the implementer swap in a different image instance.
        /// </summary>
        void PostProcessImage(ref SKImage img);
        SKPaint GetSKPaintForDrawImage();
    }
}
