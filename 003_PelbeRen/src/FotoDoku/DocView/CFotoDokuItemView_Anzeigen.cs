/*
 * Read-only entry view: after copying the item, it sets m_bReadOnly on every single item of the
 * working copy.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.AlmeNo;
using static PelbeRen.FotoDoku.DocView.CFotoDokuItemBaseView;

namespace PelbeRen.FotoDoku.DocView
{
    class CFotoDokuItemView_Anzeigen : CFotoDokuItemBaseView
    {
         public CFotoDokuItemView_Anzeigen(CFotoDokuMainView _FotoDokuView, XmlElement_FotoDokuItem _Item)
            : base(_FotoDokuView, _Item)
        {
            foreach(XmlElement_FotoDoku_SingleItem SingleItem in m_Item.m_XmlSingleItemArray.GetList())
            {
                SingleItem.m_bReadOnly = true;
            }
        }
    }
}
