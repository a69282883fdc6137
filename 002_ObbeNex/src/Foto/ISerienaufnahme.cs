/*
 * Declares an owner that exposes a page and awaits the addition of images from relative paths.
 */
using ObbeNex.Base;
using ObbeNex.Pages;

namespace ObbeNex.Foto
{
    public interface ISerienaufnahme
    {
        PageBaseWithProgress GetMainParent();
        Task AddImagesFromFiles(List<CRelPath> relPathArray);
    }
}
