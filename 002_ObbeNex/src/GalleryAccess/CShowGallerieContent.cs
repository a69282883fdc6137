/*
 * Builds the row model for one gallery directory and, recursively, for every subdirectory that has
 * items. BuildListen asks the directory item for its pictures and subdirectories through Append.
 * It emits rows in a fixed order: repair notices, then subdirectory rows of up to three, then
 * picture rows of up to three grouped under date headings. If Append reports an error, the error
 * text replaces the directory and picture rows. The whole child tree is built eagerly, and Find
 * later lets navigation step into a prebuilt child.
 */
using PlattformSpecific.GalleryAccess;

namespace ObbeNex.GalleryAccess;
public class CShowGallerieContent
{
    public CGalleryDirectoryItemBase m_ParentItem;
    public List<CShowGallerieLineItem> m_ShowItemArray = new List<CShowGallerieLineItem>();
    /// <summary>
    /// One child content per subdirectory that had items, in the same order as the subdirectory
    /// rows.
    /// </summary>
    public List<CShowGallerieContent> m_SubGallerieArray = new List<CShowGallerieContent>();
    #region Init

    public CShowGallerieContent(CGalleryDirectoryItemBase _ParentItem)
    {
        m_ParentItem = _ParentItem;
    }
    #endregion
    #region Public

    /// <summary>
    /// Searches direct children only and compares items by reference. Returns null for a
    /// subdirectory that was skipped because it had no items.
    /// </summary>
    public CShowGallerieContent Find(CGalleryDirectoryItemBase Item)
    {
        foreach (CShowGallerieContent i in m_SubGallerieArray)
        {
            if (i.m_ParentItem == Item)
            {
                return i;
            }
        }
        return null;
    }
    public void BuildListen()
    {
        List<CGalleryPictureItemBase> PictureItemArray = new List<CGalleryPictureItemBase>();
        List<CGalleryDirectoryItemBase> DirectoryItemArray = new List<CGalleryDirectoryItemBase>();
        // The three repair counters are read before Append, so their notice rows always come first
        // in the list, even when an error follows.
        int Count_RepairPictName = m_ParentItem.CountSubPictureArraySortedAddFailed_RepairDurchName();
        int Count_RepairPictDate = m_ParentItem.CountSubPictureArraySortedAddFailed_RepairDurchDatum();
        int Count_RepairPictUnknown = m_ParentItem.CountSubPictureArraySortedAddFailed_RepairUnmoeglich();

        if (Count_RepairPictName > 0)
        {
            CShowGallerieLineItem_ErrorItem.AddToShowItemArray_H(
                m_ShowItemArray,
                string.Format("{0} Bildnamen zu \"Unbekannt\" repariert", Count_RepairPictName));
        }
        if (Count_RepairPictDate > 0)
        {
            CShowGallerieLineItem_ErrorItem.AddToShowItemArray_H(
                m_ShowItemArray,
                string.Format("{0} Bilder Aufnahmedatum zu 1.1.1990 repariert", Count_RepairPictDate));
        }
        if (Count_RepairPictUnknown > 0)
        {
            CShowGallerieLineItem_ErrorItem.AddToShowItemArray_H(
                m_ShowItemArray,
                string.Format("{0} Bilder nicht aufgenommen", Count_RepairPictUnknown));
        }
        CGalleryErrorItem ErrorItem = m_ParentItem.Append(PictureItemArray, DirectoryItemArray);

        // On error, the error rows follow any repair notices and the method returns without
        // building directory or picture rows or child contents.
        if (ErrorItem != null)
        {
            CShowGallerieLineItem_ErrorItem.BuildShowItemArray_H(m_ShowItemArray, ErrorItem);
            return;
        }
        CShowGallerieLineItem_SubDir CurLine_SubDir = null;
        foreach (CGalleryDirectoryItemBase s in DirectoryItemArray)
        {
            // Empty subdirectories get neither a tile nor a child content, so tapping them cannot
            // navigate anywhere.
            if (s.HasItems())
            {
                #region CubDirZeile erzeugen
                // A new row starts when none exists yet or the current one holds three tiles.
                // Directory rows never show a heading.
                if (CurLine_SubDir == null || CurLine_SubDir.m_Items.Count >= 3)
                {
                    m_ShowItemArray.Add(CurLine_SubDir = new CShowGallerieLineItem_SubDir());
                    CurLine_SubDir._IstUeberschriftSichtbar = false;
                }
                CurLine_SubDir.m_Items.Add(s);
                #endregion
                CShowGallerieContent ChildObject = new CShowGallerieContent(s);
                // Recursion builds the complete subtree at this point.
                ChildObject.BuildListen();
                m_SubGallerieArray.Add(ChildObject);
            }
        }
        CShowGallerieLineItem_Pictures CurLine_Pictures = null;
        bool bShowUeberschrift = true;
        foreach (CGalleryPictureItemBase p in PictureItemArray)
        {
            // A heading is needed when this picture's heading text differs from that of the row's
            // timestamp. The timestamp is the date of the row's first picture. Example: four
            // pictures with the same heading text give row one [A,B,C] with its heading shown. For
            // D the texts match, so the flag is false, but the row is full. A second row [D] is
            // therefore opened with its heading hidden.
            bShowUeberschrift = CurLine_Pictures == null || CShowGallerieLineItem.GetUeberschriftText(CurLine_Pictures.m_ZeitStempel).CompareTo(CShowGallerieLineItem.GetUeberschriftText(p.m_Date)) != 0;
            #region CurLine_Pictures erzeugen
            if (bShowUeberschrift || CurLine_Pictures.m_Items.Count >= 3)
            {
                m_ShowItemArray.Add(CurLine_Pictures = new CShowGallerieLineItem_Pictures(p.m_Date));
                CurLine_Pictures._IstUeberschriftSichtbar = bShowUeberschrift;
                bShowUeberschrift = false;
            }
            // A single picture with m_bShowDate false hides the heading of the whole row it lands
            // in.
            if (!p.m_bShowDate)
            {
                CurLine_Pictures._IstUeberschriftSichtbar = false;
            }
            CurLine_Pictures.m_Items.Add(p);
            #endregion
        }
    }
    /// <summary>
    /// Fetches the directory's contents again through Append and resets the cache of each picture.
    /// Subdirectory items are not reset, and any error item returned is ignored.
    /// </summary>
    public void ResetCache()
    {
        List<CGalleryPictureItemBase> PictureItemArray = new List<CGalleryPictureItemBase>();
        List<CGalleryDirectoryItemBase> DirectoryItemArray = new List<CGalleryDirectoryItemBase>();
        m_ParentItem.Append(PictureItemArray, DirectoryItemArray);
        foreach (CGalleryItemPictDirBase s in PictureItemArray)
        {
            s.ResetCache();
        }
    }
    #endregion
}
