/*
 * Sketch editing pages. ImageWithZoom_Skizze gives the drawing area the size stored in the item
 * and reports itself as a sketch, and PageFotoDokuSkizzeEditorBase swaps it in for the inherited
 * image. On update, the drawn paths are copied into the item's markers and the parent is marked
 * modified.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Gestures;
using ObbeNex.AlmeNo;
using ObbeNex.Pages;
using SkiaSharp;

namespace PelbeRen.FotoDoku.Pages;

class ImageWithZoom_Skizze: ImageWithZoom_SkizzeBase
   {
   PageFotoDokuSkizzeEditorBase m_Parent;

   public ImageWithZoom_Skizze(PageFotoDokuSkizzeEditorBase _Parent) :
      base(_Parent)
      {
      m_Parent = _Parent;
      }
   protected override SKSizeI GetGroesse()
      {
      return new SKSizeI(m_Parent.m_Item.m_XmlSkizzeWidth.Value, m_Parent.m_Item.m_XmlSkizzeHeight.Value);
      }
   protected override bool IstSkizze()
      {
      return true;
      }
   }
class PageFotoDokuSkizzeEditorBase : PageFotoDokuImageEditor
   {
   public PageFotoDokuSkizzeEditorBase(CFotoDokuItemView_BearbeitenBase _Parent, XmlElement_FotoDoku_SingleItem _Item) :
      base(_Parent, _Item)
      {
      // The base constructor already filled the old image with the item's markers. The list is
      // carried over to the new image so those markers are not lost.
      List<CDrawingObjectPath> completedPaths = m_Image.completedPaths;
      m_Image = new ImageWithZoom_Skizze(this);
      m_Image.completedPaths = completedPaths;
      }

   protected override Task<CSuccessResult> OnUpdateData()
      {
      m_Item.m_XmlMarkierungen.GetList().Clear();
      foreach (CDrawingObjectPath DrawingObjectPath in m_Image.completedPaths)
         {
         CDrawingObjectPath copy = new CDrawingObjectPath();
         copy.CopyFrom(DrawingObjectPath);
         m_Item.m_XmlMarkierungen.GetList().Add(copy);
         }
      m_Parent_FotoDokuItemView_BearbeitenBase.SetModified(true);
      return Task.FromResult(CSuccessResult.OK());
      }

   /// <summary>
   /// Adds nothing and does not call the base version.
   /// </summary>
   protected override void AddExtendedBearbeitenShortcutMenueEintraege()
      {
      }

   }
