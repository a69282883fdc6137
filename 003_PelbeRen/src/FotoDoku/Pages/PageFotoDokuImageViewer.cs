/*
 * Read-only view of a FotoDoku item's image file. The item's markers are copied as new path
 * objects into the image for display, and the parent view and item are kept in protected fields.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Pages;
namespace PelbeRen.FotoDoku.Pages;
public class PageFotoDokuImageViewer : PageGrafikFromFile
   {
   protected CFotoDokuItemBaseView m_Parent;
   protected XmlElement_FotoDoku_SingleItem m_Item;
   public PageFotoDokuImageViewer(CFotoDokuItemBaseView _Parent, XmlElement_FotoDoku_SingleItem _Item) :
      base(_Item.m_ImageFilename)
      {
      m_Parent = _Parent;
      m_Item = _Item;
      foreach (CDrawingObjectPath DrawingObjectPath in _Item.m_XmlMarkierungen.GetList())
         {
         CDrawingObjectPath dest = new CDrawingObjectPath();
         dest.CopyFrom(DrawingObjectPath);
         m_Image.completedPaths.Add(dest);
         }
      }
   }
