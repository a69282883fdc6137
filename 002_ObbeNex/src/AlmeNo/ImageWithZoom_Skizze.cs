/*
 * Provides zoomable image controls for sketches. When the item is a sketch, no image data is
 * decoded. A blank AntiqueWhite bitmap is created at the sketch size, or at the rectangle
 * GetKorrektRect yields for that size within a requested render size. The abstract base asks
 * subclasses for the size and the sketch flag. ImageWithZoom_Skizze takes the size from the item
 * of its parent page and always reports a sketch.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.ValueConverter;
using ObbeNex.XMLHelper;
using PlattformSpecific;
using SkiaSharp;

namespace ObbeNex.AlmeNo
{
    public abstract class ImageWithZoom_SkizzeBase : ImageWithZoom
    {
        public ImageWithZoom_SkizzeBase(IPageShowImages _Parent) : base(_Parent)
        {
            // Moving is enabled by default; ImageWithZoom_Skizze overrides it from its constructor
            // argument.
            m_bSupportMove = true;
        }

        protected abstract SKSizeI GetGroesse();
        protected abstract bool IstSkizze();

        protected override SKImage CreateSKImage(out string Fehlermeldung, SKSize? RenderSize)
        {
            // Non-sketches fall back to the normal image creation of the base class.
            if (!IstSkizze())
            {
                return base.CreateSKImage(out Fehlermeldung, RenderSize);
            }

            // The unscaled sketch size is stored in m_OriginalGroesse before any fitting to the
            // render size.
            m_OriginalGroesse = GetGroesse();
            Fehlermeldung = null;
            SKSize Groesse = new SKSize(m_OriginalGroesse.Width, m_OriginalGroesse.Height);

            if (RenderSize != null)
            {
                SKRect KorrektRect = ImageWithZoom.GetKorrektRect(new SKSize(m_OriginalGroesse.Width, m_OriginalGroesse.Height), new SKRect(0, 0, (float)RenderSize.Value.Width, (float)RenderSize.Value.Height));
                Groesse = KorrektRect.Size;
            }
            // Float sizes are truncated to whole pixels; a sketch size of 0 yields an empty bitmap
            // size.
            SKBitmap bitmap = new SKBitmap((int)Groesse.Width, (int)Groesse.Height, true);
            SKCanvas InitCanvas = new SKCanvas(bitmap);
            InitCanvas.Clear(SKColors.AntiqueWhite);
            InitCanvas.Flush();
            SKImage Res = SKImage.FromBitmap(bitmap);
            return Res;
        }

    }

    internal class ImageWithZoom_Skizze : ImageWithZoom_SkizzeBase
    {
        PageFotoDokuSkizzeViewer m_Parent = null;
        public ImageWithZoom_Skizze(PageFotoDokuSkizzeViewer _Parent, bool _bSupportMove) : base (_Parent)
        {
            m_Parent = _Parent;
            // Set after the base constructor, so it replaces the default of true.
            m_bSupportMove = _bSupportMove;
        }

        protected override SKSizeI GetGroesse()
        {
            // Width and height come from the item's stored sketch size, which defaults to 0x0.
            return new SKSizeI(m_Parent.m_Item.m_XmlSkizzeWidth.Value, m_Parent.m_Item.m_XmlSkizzeHeight.Value);
        }

        protected override bool IstSkizze()
        {
            return true;
        }
    }
}
