/*
 * Sketch editor for an existing item; unlike the create page, it does not add the item to the
 * parent.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
namespace PelbeRen.FotoDoku.Pages;
class PageFotoDokuSkizzeEditor : PageFotoDokuSkizzeEditorBase
   {

   public PageFotoDokuSkizzeEditor(CFotoDokuItemView_BearbeitenBase _Parent, XmlElement_FotoDoku_SingleItem _Item) :
      base(_Parent, _Item)
      {
      }
   }
