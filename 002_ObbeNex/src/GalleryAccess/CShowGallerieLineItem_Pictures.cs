/*
 * A picture row that records its heading timestamp and reports tile selection state. A slot is
 * selectable whenever it holds a picture. It is selected when that picture's m_bSelected flag is
 * set, and empty slots are neither.
 */
using PlattformSpecific.GalleryAccess;

namespace ObbeNex.GalleryAccess;
public class CShowGallerieLineItem_Pictures : CShowGallerieLineItemPictSubDirBase<CGalleryPictureItemBase>
{
    #region Init

    public CShowGallerieLineItem_Pictures(DateTime _ZeitStempel)
    {
        // The date of the row's first picture. BuildListen compares its heading text to decide
        // when a new date group starts.
        m_ZeitStempel = _ZeitStempel;
    }
    #endregion
    #region Item propertys

    private bool GetIsSelectable(int Index)
    {
        return GetSafeItem(Index) != null;
    }
    private bool GetIsSelected(int Index)
    {
        CGalleryPictureItemBase Item = GetSafeItem(Index);
        return Item != null && Item.m_bSelected;
    }
    #endregion
    #region linked to Left, Center, Right
    protected override bool GetIsSelectable_Left() { return GetIsSelectable(0); }
    protected override bool GetIsSelectable_Center() { return GetIsSelectable(1); }
    protected override bool GetIsSelectable_Right() { return GetIsSelectable(2); }
    protected override bool GetIsSelected_Left() { return GetIsSelected(0); }
    protected override bool GetIsSelected_Center() { return GetIsSelected(1); }
    protected override bool GetIsSelected_Right() { return GetIsSelected(2); }
    #endregion
}
