/*
 * Adds a share action to a file list that hands the selected file to the shared file handling;
 * entries without a file get an alert instead.
 */
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.Prospekte.Pages
{
    public class CListViewListenModus_Teilen : CListViewListenModus_DateiListe
    {
        public CListViewListenModus_Teilen(PageDateiListeBase _Parent) :
            base(_Parent, "Teilen", "swipe_teilen.png")
        {
        }

        public override void OnSelectItem(CListViewItemFile Item)
        {
            // A null m_IFile is treated as a directory, as the alert text says, and nothing is
            // shared for it.
            if (Item.m_IFile == null)
            {
                m_Parent.DisplayAlert("Information", "Verzeichnisse können nicht geteilt werden.", "OK");
                return;
            }
            WebServerBase.Base.CSonstigeDateienverwaltung.ShareFile(m_Parent, Item.m_IFile);
        }
    }
}
