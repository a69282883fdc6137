/*
 * Declares seven members an implementer must supply: four click handlers and an option handler,
 * all taking the same single-item element type, plus a bool query and a page accessor.
 */
using ObbeNex.Pages;
using Microsoft.Maui;

namespace ObbeNex.AlmeNo
{
    public interface IFotoDokuClicked
    {
        void OnImageClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item);
        void OnSkizzeClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item);
        void OnSoundClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item);
        void OnTextClicked(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item);

        bool HasOptions();
        void OnItemOption(XmlElement_ReSyncVonPC_FotoDoku_SingleItem xmlElement_ReSyncVonPC_FotoDoku_SingleItem);
        PageBaseWithProgress GetMainParent();
    }
}
