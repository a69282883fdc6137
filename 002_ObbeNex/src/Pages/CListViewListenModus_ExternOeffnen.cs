/*
 * Swipe list action that hands a selected file to an external app by pushing a
 * PageOpenInExternalApp page; an entry without a file object, which the message treats as a
 * directory, only gets an information alert.
 */
using ObbeNex.Base;
using ObbeNex.Data;

namespace ObbeNex.Pages
{
  public class CListViewListenModus_ExternOeffnen : CListViewListenModus_DateiListe
  {
    public const string m_strTitle = "extern öffnen";

    public CListViewListenModus_ExternOeffnen(PageDateiListeBase _Parent)
      : base(_Parent, m_strTitle, "swipe_extern_oeffnen.png")
    {
    }

    public override void OnSelectItem(CListViewItemFile Item)
    {
      if (Item.m_IFile == null)
      {
        m_Parent.DisplayAlert("Information", "Verzeichnisse können nicht geteilt werden.", "OK");
      }
      else
      {
        m_Parent.StartNewPage(new PageOpenInExternalApp(Item.m_IFile));
      }
    }
  }
}
