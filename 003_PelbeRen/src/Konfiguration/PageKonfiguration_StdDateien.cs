/*
 * A file list page, generic over a document type, for choosing a default file, plus a list item
 * that highlights the currently chosen file. StartNewPage stores a getter and setter before
 * pushing the page. Each directory and file item receives the getter, and label bindings read the
 * item's colour and font from it. Opening a file hands its name without extension to the setter
 * and closes the page.
 */
using PelbeRen.Material.DocView;
using PelbeRen.Pages;
using PelbeRen.Posten.DocView;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace PelbeRen.Konfiguration
{


  class CListViewItemFileForOpenStdDatei : CListViewItemFile
  {
    T_Getter m_Getter;

    public CListViewItemFileForOpenStdDatei(MFFSFile _File, T_Getter _Getter)
      : base(_File)
    {
      m_Getter = _Getter;
    }
    public CListViewItemFileForOpenStdDatei(MFFSDirectory _Directory, T_Getter _Getter)
      : base(_Directory)
    {
      m_Getter = _Getter;
    }

    /// <summary>
    /// Directories never count as selected; a file is selected when its name without extension
    /// compares equal to the getter's value through CCompare.CompareNoCase.
    /// </summary>
    private bool IsCurrentSelectedFile()
    {
      if (m_IsDirectory)
        return false;

      // Example: the getter returns "Liste" and m_Name is "Liste.abc"; removing the extension
      // gives "Liste", the comparison yields 0, and the item shows blue and bold.
      return CCompare.CompareNoCase(m_Getter(), CFileHelper.GetFilenameWithoutExtension(m_Name)) == 0;
    }

    public Color m_DisplayName_Color
    {
      get
      {
        if (!IsCurrentSelectedFile())
          return MFColors.m_ColorForeground;
        return (MFColors.m_GetBlueColor);
      }
    }
    public FontAttributes m_DisplayName_FontAttribute
    {
      get
      {
        if (!IsCurrentSelectedFile())
          return FontAttributes.None;
        return FontAttributes.Bold;
      }
    }

  }


  class PageStammdatenDateiListeForOpenStdDatei<T_DocClass> : PageStammdatenDateiListe<T_DocClass>, IPageStammdatenDateiListeForOpenStdDatei where T_DocClass : CDocument, new()
  {
    /// <summary>
    /// The document instance is only used to ask for its file extension and is created on first
    /// use.
    /// </summary>
    private Lazy<T_DocClass> _CurrentDoc = new Lazy<T_DocClass>(() => { return new T_DocClass(); });
    public T_DocClass CurrentDoc => _CurrentDoc.Value;

    private T_Setter m_Setter;
    private T_Getter m_Getter;
    public string GetProjektFilesExtension()
    {
      return CurrentDoc.GetProjektFilesExtension();
    }
    /// <summary>
    /// The getter and setter must be stored before the page starts, because the items created for
    /// the list read m_Getter.
    /// </summary>
    public void StartNewPage(PageBaseWithProgress Parent, T_Getter _Getter, T_Setter _Setter)
    {
      m_Getter = _Getter;
      m_Setter = _Setter;
      Parent.StartNewPage(this);
    }
    protected override void OpenDocumentFile(CListViewItemFile Item)
    {
      // The setter gets the name without extension, matching CreateContent, which adds the
      // extension back for display.
      m_Setter(CFileHelper.GetFilenameWithoutExtension(Item.m_Name));
      this.OnPageSchliessen();
    }

    /// <summary>
    /// Only the open mode is offered in this list.
    /// </summary>
    protected override void InitVerfuegbareListenActions()
    {
      m_VerfuegbareListenActions.Add(new CListViewListenModus_Open(this));
    }

    protected override CListViewItemFile CreateDirItem(MFFSDirectory dir)
    {
      return new CListViewItemFileForOpenStdDatei(dir, m_Getter);
    }
    protected override CListViewItemFile CreateFileItem(MFFSFile file)
    {
      return new CListViewItemFileForOpenStdDatei(file, m_Getter);
    }
    protected override void InitItemLabel(CLabel lbl)
    {
      // The binding paths are property names on CListViewItemFileForOpenStdDatei and must match
      // them exactly.
      lbl.SetBinding(Label.TextColorProperty, "m_DisplayName_Color");
      lbl.SetBinding(Label.FontAttributesProperty, "m_DisplayName_FontAttribute");
    }
  }
}
