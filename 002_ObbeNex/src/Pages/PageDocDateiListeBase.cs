/*
 * Generic base for file list pages whose files open as documents of type T_DocClass, which a
 * subclass supplies through CreateDocument. It registers four swipe actions: open, rename, delete
 * and file info. The nested rename and delete actions keep a typed parent reference so they can
 * call the page's private Rename and Remove methods. Opening a file creates a fresh document each
 * time, while GetTemplate caches one instance that serves as the template for the rename
 * assistant.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;

namespace ObbeNex.Pages
{
  public abstract class PageDocDateiListeBase<T_DocClass> : PageDateiListeBase where T_DocClass : CDocument
  {
    private CDocument _pTemplate;

    protected abstract T_DocClass CreateDocument();

    protected override CDocument GetTemplate()
    {
      // Creates the template lazily on the first call; later calls return the same instance.
      if (_pTemplate == null)
      {
        _pTemplate = CreateDocument();
      }

      return _pTemplate;
    }



    protected override void InitVerfuegbareListenActions()
    {
      m_VerfuegbareListenActions.Add(new CListViewListenModus_Open(this));
      m_VerfuegbareListenActions.Add(new CListViewListenModus_Rename(this));
      m_VerfuegbareListenActions.Add(new CListViewListenModus_Remove(this));
      m_VerfuegbareListenActions.Add(new CListViewListenModus_FileInfo(this));
    }

    protected override void OpenDocumentFile(MFFSFile FileItem)
    {
      // A new instance for each open, separate from the cached template returned by GetTemplate.
      T_DocClass pDoc = this.CreateDocument();
      pDoc.OpenDocument(this, FileItem);
    }

    private async void Remove(CListViewItemFile Item)
    {
      // Stops without deleting when the user declines the confirmation.
      if (!await Item.AskForDelete(this))
      {
        return;
      }

      this.ShowProgress();
      try
      {
          Item.DeleteOhneAbfrage();
      }
      catch (Exception ex)
      {
        // A failed delete is reported to the user, and the list is still reloaded afterwards.
        await DisplayAlert("Achtung", ex.Message, "OK");
      }

      await this.Reload();
    }

    private async void Rename(CListViewItemFile Item)
    {
      await StartNewPage(new CAssistentMainPage_DirOrFileUmbenennen(GetTemplate(), Item));
    }

    protected class CListViewListenModus_Remove : CListViewListenModus_DateiListe
    {
      protected PageDocDateiListeBase<T_DocClass> m_DocParent;

      public CListViewListenModus_Remove(PageDocDateiListeBase<T_DocClass> _Parent)
        : base(_Parent, "Löschen", "swipe_loeschen.png")
      {
        m_DocParent = _Parent;
      }

      public override void OnSelectItem(CListViewItemFile Item)
      {
        m_DocParent.Remove(Item);
      }
    }

    protected class CListViewListenModus_Rename : CListViewListenModus_DateiListe
    {
      protected PageDocDateiListeBase<T_DocClass> m_DocParent;

      public CListViewListenModus_Rename(PageDocDateiListeBase<T_DocClass> _Parent)
        : base(_Parent, "Umbenennen", "swipe_umbenennen.png")
      {
        m_DocParent = _Parent;
      }

      public override void OnSelectItem(CListViewItemFile Item)
      {
        m_DocParent.Rename(Item);
      }
    }
  }
}
