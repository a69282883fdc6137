/*
 * Configuration tab for picking the default Posten and Material files. Both current names are
 * copied into local fields when the tab is created. Each action item shows the name with its
 * document extension and, when tapped, opens a file list page that gets a getter and setter over
 * the matching local field. Choosing a file there writes the field and marks the tab modified.
 * OnUpdateData copies both fields back to CKonfiguration and registers it for saving.
 */
using PelbeRen.Material.DocView;
using PelbeRen.Posten.DocView;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Konfiguration
{
  public class CTabHeaderCtrlItem_StdDatei : CTabPageKonfigurationBase
  {
    private string m_StdDateiMaterial = CKonfiguration.m_StdDateiMaterial;
    private string m_StdDateiPosten = CKonfiguration.m_StdDateiPosten;


    public CTabHeaderCtrlItem_StdDatei(PageKonfigurationBase _ParentContentPage) : base(_ParentContentPage, "Std.-Datei", null)
    {
    }


    protected override void GetFrameContentList(List<CFrameContent> content)
    {
      // Each section gets its own file list page typed to its document class, so the list and the
      // extension follow that document type.
      content.Add(new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[1]
      {
          CreateContent("Aktuelle Standarddatei",
           new PageStammdatenDateiListeForOpenStdDatei<CPostenDoc>(),
           () => m_StdDateiPosten,
           (string v) => { m_StdDateiPosten = v; SetModified(); }
          )
      }, "Posten"));

      content.Add(new CFrameContent_ActionList(m_ParentContentPage, new CFrameContent_ActionListItem[1]
      {
          CreateContent("Aktuelle Standarddatei ",
           new PageStammdatenDateiListeForOpenStdDatei<CMaterialDoc>(),
           () => m_StdDateiMaterial,
           (string v) => { m_StdDateiMaterial = v; SetModified(); }
          )
      }, "Material"));
    }

    private CFrameContent_ActionListItem CreateContent(string v, IPageStammdatenDateiListeForOpenStdDatei OpenPage, T_Getter Getter, T_Setter Setter)
    {
      // The shown text is built once, when the item is created; for example, a getter returning
      // "Liste" and an extension "abc" give "Liste.abc".
      string name = $"{Getter()}.{OpenPage.GetProjektFilesExtension()}";
      // Passing the getter and setter on lets the opened page highlight the current file and store
      // the chosen name in this tab's field.
      return new CFrameContent_ActionListItem(v, name, () => OpenPage.StartNewPage(m_ParentContentPage, Getter, Setter));
    }

    public override CSuccessResult OnUpdateData()
    {
      CKonfiguration.m_StdDateiMaterial = m_StdDateiMaterial;
      CKonfiguration.m_StdDateiPosten = m_StdDateiPosten;
      m_Parent.AddForSave(CKonfiguration.Current);
      return CSuccessResult.OK();
    }




  }






}
