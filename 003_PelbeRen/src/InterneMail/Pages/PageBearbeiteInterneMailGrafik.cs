/*
 * Editor page for one mail photo. It opens with the item's base64 content or file, and when edits
 * are saved it stores the result in the item as base64 JPEG and refreshes the photo list.
 */
using PelbeRen.Dokument.Pages;
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.Pages
{
    public class PageBearbeiteInterneMailGrafik : PageBearbeiteGrafikFromBase64OrFile
    {
        CFotosTabItem m_Item;
        CTabHeaderCtrlItem_iMailFotos m_Parent;

        public PageBearbeiteInterneMailGrafik(CTabHeaderCtrlItem_iMailFotos _Parent, CFotosTabItem _Item) : base(_Item.m_ImageContentBase64, _Item.m_ImageFilename)
        {
            m_Item = _Item;
            m_Parent = _Parent;
        }

        /// <param name="Filename">Kann auch null sein!</param>
        protected override void OnNewData(string strBase64, string Filename, List<CDrawingObjectPath> completedPaths)
        {
            // The filename is cleared so the item now carries only the edited base64 image, which
            // CalcSizeItem and the editor then use.
            m_Item.m_ImageFilename = null;
            m_Item.m_ImageExtension = "jpg";
            m_Item.m_ImageContentBase64 = strBase64;
            m_Parent.UpdateListView();
        }
    }
}
