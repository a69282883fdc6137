/*
 * A read-only page for one time-sheet entry that adds edit and delete shortcuts when the view
 * reports the entry as editable. Edit pushes an edit page and then removes this page. Delete asks
 * for confirmation, sends the entry with null through the document's OnNewItemMain, and closes the
 * page on success or shows the error otherwise.
 */
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettel.Pages;

public class PageStdZettelContent : PageStdZettelContentBase
{
    protected CStdZettelView m_StdZettelView;

    protected CStdZettelDoc m_StdZettelDoc;

    public PageStdZettelContent(CStdZettelView _StdZettelView, CStdZettelDoc _StdZettelDoc, XmlElementStdZettelItem _Content)
        : base(_Content)
    {
        m_StdZettelView = _StdZettelView;
        m_StdZettelDoc = _StdZettelDoc;
    }

    protected override void AddShortcutMenueEintraege()
    {
        base.AddShortcutMenueEintraege();
        if (m_StdZettelView.KannEditieren())
        {
            AddShortcutImageButton("ic_edit.png", OnEdit);
            AddShortcutImageButton("trash.png", OnDelete);
        }
    }

    /// <summary>
    /// Overridable factory, so a derived page can supply a different edit page for the same
    /// document and entry.
    /// </summary>
    protected virtual CStdZettelView_Edit CreateEditPage()
    {
        return new CStdZettelView_Edit(m_StdZettelDoc, m_Content);
    }

    /// <summary>
    /// Runs as async void from a button. Removing this page after pushing the edit page means that
    /// going back from the edit page skips this page.
    /// </summary>
    private async void OnEdit()
    {
        await StartNewPage(CreateEditPage());
        base.Navigation.RemovePage(this);
    }

    private async void OnDelete()
    {
        if (!(await m_StdZettelView.DisplayAlert("Information", "Wirklich diesen Eintrag löschen?", "Ja", "Nein")))
        {
            return;
        }
        // The deletion goes through OnNewItemMain with the current entry and null as its second
        // argument.
        CSuccessResult cSuccessResult = await m_StdZettelDoc.OnNewItemMain(m_Content, null);
        if (CSuccessResult.Success(cSuccessResult))
        {
            await CloseNow();
        }
        else
        {
            await CSuccessResult.ShowFehlermeldung(cSuccessResult, m_StdZettelView);
        }
    }
}
