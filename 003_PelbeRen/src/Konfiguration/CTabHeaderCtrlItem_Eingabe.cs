/*
 * Configuration tab that switches time entry between an edit field and a scrollable list. The
 * setting is copied into a local field when the tab is created and flipped there by the action
 * item. It is written back to the program configuration only in OnUpdateData, which also registers
 * that configuration for saving.
 */
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Konfiguration
{
  public class CTabHeaderCtrlItem_Eingabe : CTabPageKonfigurationBase
  {
    /// <summary>
    /// A local copy lets the user toggle freely without changing the global setting until
    /// OnUpdateData runs.
    /// </summary>
    private bool m_ZeiteingabeAlsEditFeld = CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld;

    public CTabHeaderCtrlItem_Eingabe(PageKonfigurationBase _ParentContentPage) : base(_ParentContentPage, "Eingabe", null)
    {
    }


    protected override void GetFrameContentList(List<CFrameContent> content)
    {
      List<CFrameContent_ActionListItem> items = new List<CFrameContent_ActionListItem>();

      items.Add(new CFrameContent_ActionListItem("Art", m_ZeiteingabeAlsEditFeld ? "als Eingabefeld" : "als scrollbare Liste", OnToogleZeiteingabe));
      content.Add(new CFrameContent_ActionList(m_ParentContentPage, items, "Zeiteingabe"));
    }

    private void OnToogleZeiteingabe()
    {
      m_ZeiteingabeAlsEditFeld = !m_ZeiteingabeAlsEditFeld;
      SetModified();
      // Rebuilding the content regenerates the item so its text shows the new choice.
      UpdateContent();
    }

    public override CSuccessResult OnUpdateData()
    {
      CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld = m_ZeiteingabeAlsEditFeld;
      m_Parent.AddForSave(CProgrammKonfigurationBase.Current);
      return CSuccessResult.OK();
    }
  }
}
