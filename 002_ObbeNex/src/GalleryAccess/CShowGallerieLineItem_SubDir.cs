/*
 * A subdirectory tile row, sized 64 instead of the base default.
 */
using PlattformSpecific.GalleryAccess;

namespace ObbeNex.GalleryAccess;
public class CShowGallerieLineItem_SubDir : CShowGallerieLineItemPictSubDirBase<CGalleryDirectoryItemBase>
{
    protected override int GetWidthHeightRequest()
    {
        return 64;
    }
}
