/*
 * Adapts a single PreviewInterneMailFotoImage to IPageShowImages. The image stream and the heading
 * label are taken from the parent, and the list is fixed at one image at index 0. Paging, zoom,
 * modification and paint hooks do nothing.
 */
using ObbeNex.Controls;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System.IO;

namespace PelbeRen.InterneMail.Base
{
   internal class PageShowImagesHelper : IPageShowImages
   {
      private PreviewInterneMailFotoImage m_Parent;

      internal PageShowImagesHelper(PreviewInterneMailFotoImage _Parent)
      {
         m_Parent = _Parent;
      }

      /// <summary>
      /// The index is always 0 because GetImageCount reports exactly one image.
      /// </summary>
      public int GetCurIndex()
      {
         return 0;
      }

      public Stream GetImage()
      {
         return m_Parent.GetImage();
      }

      public int GetImageCount()
      {
         return 1;
      }

      public string GetTextLadeBild()
      {
         return "Lade Bild";
      }

      public CLabel GetUeberschriftLabel()
      {
         return m_Parent.GetUeberschriftLabel();
      }

      /// <summary>
      /// There is no other image to step to, so next and previous clicks are ignored.
      /// </summary>
      public void OnButtonClicked(bool bIncr)
      {
      }

      public void OnZoomChanged()
      {
      }

      public void SetModified(bool bModified = true)
      {
      }

      /// <summary>
      /// Returning false leaves painting to the caller's default path.
      /// </summary>
      public virtual bool SpecialPaintCanvas(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
      {
         return false;
      }

      public virtual void PostDrawImage(SKPaintSurfaceEventArgs args, ImageWithZoom ParentImage)
      {
      }

      public void PostProcessImage(ref SKImage img)
      {
      }
   
      public SKPaint GetSKPaintForDrawImage()
      {
         return null;
      }
   }
}
