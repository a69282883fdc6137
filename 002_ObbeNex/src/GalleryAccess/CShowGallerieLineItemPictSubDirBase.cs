/*
 * Generic base for a gallery row of three tiles. Index 0, 1 and 2 are bound to the Left, Center
 * and Right slots through the overrides at the end. Each per-slot getter goes through GetSafeItem,
 * so a row holding fewer than three items renders its missing slots as empty. These slots have no
 * text, no image and the default font. The concrete rows fix T to pictures or to directories.
 */
using PlattformSpecific.GalleryAccess;

namespace ObbeNex.GalleryAccess;
public class CShowGallerieLineItemPictSubDirBase<T> : CShowGallerieLineItem
    where T : CGalleryItemPictDirBase
{
    public List<T> m_Items = new List<T>();
    public CShowGallerieLineItemPictSubDirBase() : base()
    {
    }
    protected override bool GetHasImageLine()
    {
        return true;
    }
    /// <summary>
    /// Any index outside 0..Count-1 yields default(T), which is null because T is a class. Every
    /// slot getter depends on this to treat absent tiles as empty.
    /// </summary>
    public T GetSafeItem(int Index)
    {
        if ((Index < 0 || Index >= m_Items.Count))
        {
            return default(T);
        }
        return m_Items[Index];
    }
    #region Item propertys

    private string GetImageTextLine(int Index)
    {
        T Item = GetSafeItem(Index);
        if (Item == null)
        {
            return "";
        }
        return Item.GetNameShort();
    }
    private FontAttributes GetFontAttribute_TextLine(int Index)
    {
        T Item = GetSafeItem(Index);
        if (Item == null)
        {
            return FontAttributes.None;
        }
        return Item.GetFontAttribute_TextLine();
    }
    /// <summary>
    /// Returns a delegate instead of bytes. The item lookup and GetThumbnailDataCache run only when
    /// an ImagePreview actually loads the image, so building the row does not read any thumbnails.
    /// </summary>
    private Func<byte[]> GetThumbnailStream(int Index)
    {
        return delegate ()
        {
            T Item = GetSafeItem(Index);
            if (Item == null)
            {
                return null;
            }
            return Item.GetThumbnailDataCache();
        };
    }
    private bool GetHasImage(int Index)
    {
        T Item = GetSafeItem(Index);
        if (Item == null)
        {
            return false;
        }
        // A tile counts as having an image only when the item's name is non-empty.
        return !string.IsNullOrEmpty(Item.m_Name);
    }
    #endregion
    #region linked to Left, Center, Right

    protected override FontAttributes GetFontAttribute_TextLine_Left() { return GetFontAttribute_TextLine(0); }
    protected override FontAttributes GetFontAttribute_TextLine_Center() { return GetFontAttribute_TextLine(1); }
    protected override FontAttributes GetFontAttribute_TextLine_Right() { return GetFontAttribute_TextLine(2); }
    protected override string GetImageTextLine_Left() { return GetImageTextLine(0); }
    protected override string GetImageTextLine_Center() { return GetImageTextLine(1); }
    protected override string GetImageTextLine_Right() { return GetImageTextLine(2); }
    protected override Func<byte[]> GetThumbnailData_Left() { return GetThumbnailStream(0); }
    protected override Func<byte[]> GetThumbnailData_Center() { return GetThumbnailStream(1); }
    protected override Func<byte[]> GetThumbnailData_Right() { return GetThumbnailStream(2); }
    protected override bool GetHasImage_Left() { return GetHasImage(0); }
    protected override bool GetHasImage_Center() { return GetHasImage(1); }
    protected override bool GetHasImage_Right() { return GetHasImage(2); }
    #endregion
}
