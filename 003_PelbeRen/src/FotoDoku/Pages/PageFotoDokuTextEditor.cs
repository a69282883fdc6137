/*
 * Text editor page that opens with the item's text. On update it writes the edited text back into
 * the item, marks the parent view modified and always reports success.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Pages;
namespace PelbeRen.FotoDoku.Pages;
public class PageFotoDokuTextEditor : PageTextEditor
   {
   CFotoDokuItemView_BearbeitenBase m_Parent;
   XmlElement_FotoDoku_SingleItem m_Item;
   public PageFotoDokuTextEditor(CFotoDokuItemView_BearbeitenBase _Parent, XmlElement_FotoDoku_SingleItem _Item) :
      base(_Item.m_XmlSingleText.Value)
      {
      m_Parent = _Parent;
      m_Item = _Item;
      }

   protected override Task<CSuccessResult> OnUpdateData()
      {
      m_Item.m_XmlSingleText.Value = m_Editor.GetText();
      m_Parent.SetModified(true);
      return Task.FromResult(CSuccessResult.OK());
      }
   }
