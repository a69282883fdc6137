/*
 * Page that creates a new sketch item and adds it to the parent view once the base editor has
 * stored its markers with success.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
namespace PelbeRen.FotoDoku.Pages;
class PageFotoDokuSkizzeCreateNew : PageFotoDokuSkizzeEditorBase
   {
   public PageFotoDokuSkizzeCreateNew(CFotoDokuItemView_BearbeitenBase _Parent ) :
      base(_Parent, CreateItem())
      {
      }
   /// <summary>
   /// Static because it runs inside the base constructor call. It marks the item as a sketch with
   /// width 1190 and height 1684.
   /// </summary>
   static XmlElement_FotoDoku_SingleItem CreateItem()
      {
      XmlElement_FotoDoku_SingleItem Item = new XmlElement_FotoDoku_SingleItem();
      Item.m_XmlIstSkizze.Value = true;
      Item.m_XmlSkizzeWidth.Value=1190;
      Item.m_XmlSkizzeHeight.Value = 1684;
      return Item;
      }

   protected override async Task<CSuccessResult> OnUpdateData()
      {
      CSuccessResult Success = await base.OnUpdateData();
      if (CSuccessResult.Success(Success))
         {
         m_Parent_FotoDokuItemView_BearbeitenBase.AddSingleItem(m_Item);
         }
      return Success;
      }

   }
