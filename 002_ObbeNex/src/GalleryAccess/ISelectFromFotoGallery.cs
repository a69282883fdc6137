/*
 * Declares a receiver for one gallery path or for a main directory item's extra directories.
 */
using ObbeNex.Base;
using PlattformSpecific.GalleryAccess;

namespace ObbeNex.GalleryAccess
{
    public interface ISelectFromFotoGallery
    {
        void AddFromFotoGallery(CRelPath RelPath);
        void AddZusatzverzeichnisse(CGalleryDirectoryItemBase MainItem);
    }
}
