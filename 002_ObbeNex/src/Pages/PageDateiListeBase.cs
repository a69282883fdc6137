/*
 * Lists the subdirectories and project files of a template's document folder and lets the user
 * open them, view file info, sort, and optionally download from a server. Navigation keeps a stack
 * of subdirectory names in m_CurSubDir. Opening a directory pushes its name and reloads, and
 * closing the page first pops one level before really closing. BuildList_CanBlock rebuilds the
 * items from the folder that the stack points to.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System.Globalization;
using System.Text;
using ObbeNex.AcrIOReplacement;
using static ObbeNex.Pages.PageBaseWithProgress;
using ObbeNex.ValueConverter;

namespace ObbeNex.Pages
{
  public abstract class PageDateiListeBase : PageBaseWithListView<CListViewItemFile>
  {
    public delegate void T_OpenDocumentFileCallback(MFFSFile FileItem);

    public const string SortierSpalte_Name = "Name";
    public const string SortierSpalte_Datum = "Datum";
    public const string SortierSpalte_Groesse = "Größe";

    public ICreateDownloadPage m_CreateDownloadPage = null;

    public T_OpenDocumentFileCallback OpenDocumentFileCallback = null;

    public bool m_bSortFileNameAlphabetischNumerisch = false;

    public List<CListViewItemFile> m_Data;

    public static GetImageSourceFromName Converter = new GetImageSourceFromName();

    protected List<string> m_CurSubDir = new List<string>();

    public PageDateiListeBase()
      : base()
    {
      this.m_bHasShortcutPageSchliessen = true;
      this.m_ToolbarOben.m_bHasMenuOption = true;
      this.m_CurrentSortierSpalte = SortierSpalte_Datum;
      // The list starts sorted by date, and the date default is descending, so the newest entries
      // come first.
      this.m_CurrentSortierRichtungAufsteigend = IstDefaultSortierRichtungAufsteigend(SortierSpalte_Datum);
    }

    protected abstract CDocument GetTemplate();

    /// <summary>
    /// Appends each stacked subdirectory to the template's document folder, in stack order, to get
    /// the current folder.
    /// </summary>
    protected virtual MFFSDirectory GetFolder()
    {
      StringBuilder sb = new StringBuilder(GetTemplate().GetDocumentFolder().FullName);
      foreach (string SubDir in this.m_CurSubDir)
      {
        CPathHelper.AnhaengenDirEnde(sb);
        sb.Append(SubDir);
      }
      return AcrIOReplacement.MFFSFileSystem.GetDirectory(sb.ToString());
    }

    protected virtual IListViewItemSource<CListViewItemFile> CreateListViewItemSource(List<CListViewItemFile> Data)
    {
      return new CListViewItemSource_FileItem(Data, this.m_bSortFileNameAlphabetischNumerisch);
    }

    protected virtual CListViewItemFile CreateDirItem(MFFSDirectory dir)
    {
      return new CListViewItemFile(dir);
    }

    protected virtual CListViewItemFile CreateFileItem(MFFSFile file)
    {
      return new CListViewItemFile(file);
    }

    /// <summary>
    /// Directories come first, then only the files whose extension equals the template's project
    /// extension; other files are not listed. The final order comes from the list source's sorting.
    /// </summary>
    protected virtual List<CListViewItemFile> BuildList()
    {
      CDocument pTemplate = GetTemplate();
      MFFSDirectory Folder = GetFolder();
      IEnumerable<MFFSFile> FileList = CPathHelper.GetFilesNow(Folder);
      IEnumerable<MFFSDirectory> DirList = CPathHelper.GetDirectoriesNow(Folder);

      List<CListViewItemFile> ergList = new List<CListViewItemFile>();
      foreach (MFFSDirectory Dir in DirList)
      {
        ergList.Add(CreateDirItem(Dir));
      }
      foreach (MFFSFile file in FileList)
      {
        if (CFileHelper.GetExtension(file.Name).Equals(pTemplate.GetProjektFilesExtension()))
        {
          ergList.Add(CreateFileItem(file));
        }
      }
      return ergList;
    }

    protected override IListViewItemSource<CListViewItemFile> BuildList_CanBlock()
    {
      this.m_Data = BuildList();
      return CreateListViewItemSource(this.m_Data);
    }

    protected virtual void InitItemLabel(CLabel lbl)
    {
    }
    /// <summary>
    /// The icon is bound to m_IsDirectory, so only directory rows show it, at twice the list icon
    /// size.
    /// </summary>
    public static Image CreateDirFileImageMitBindings()
    {
      Image img = CCommon.CreateSmallImageForListView();
      img.WidthRequest = 2 * CCommon.DefaultListViewIconSize;
      img.HeightRequest = 2 * CCommon.DefaultListViewIconSize;

      img.VerticalOptions = LayoutOptions.Center;

      img.SetBinding(VisualElement.IsVisibleProperty, "m_IsDirectory");

      img.Source = PageDateiListeBase.Converter.GetImageSource("directory.png");

      return img;
    }

    /// <summary>
    /// Each row is a three-column grid: the directory icon (auto width), the display name (takes
    /// the remaining width), and a smaller right-aligned date label.
    /// </summary>
    protected override View CreateMainItemView()
    {
      CLabel lblDateiName = CreateMainItemLabel("m_DisplayName");
      InitItemLabel(lblDateiName);

      CLabel lblDateiSystemDetail = MFViewCell.CreateTransparentLabel("");
      lblDateiSystemDetail.FontSize /= 1.5;
      lblDateiSystemDetail.HorizontalOptions = LayoutOptions.FillAndExpand;
      lblDateiSystemDetail.HorizontalTextAlignment = TextAlignment.End;
      // The "." path binds the whole item, so the converter can ask it for its own date text.
      lblDateiSystemDetail.SetBinding(Label.TextProperty, ".", BindingMode.Default, converter: new FileInfoConverter_LastWriteTimeToDisplayString());
      lblDateiSystemDetail.SetBinding(VisualElement.IsVisibleProperty, "m_IsVisible_FileDate");
      InitItemLabel(lblDateiSystemDetail);

      lblDateiName.MinimumHeightRequest = 2 * CCommon.DefaultCtrlFontSize;

      Image BildAlsDatei = CreateDirFileImageMitBindings();

      CNewGrid grid = new CNewGrid()
      {
        VerticalOptions = LayoutOptions.Start,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        ColumnSpacing = 0,
        RowSpacing = 0,
        Padding = 0,
      };
      grid.AddRowDefinition(GridLength.Auto);
      grid.AddColumnDefinition(GridLength.Auto);
      grid.AddColumnDefinition(GridLength.Star);
      grid.AddColumnDefinition(GridLength.Auto);
      grid.Add(BildAlsDatei, 0, 0);
      grid.Add(lblDateiName, 1, 0);
      grid.Add(lblDateiSystemDetail, 2, 0);
      return grid;
    }

    protected override string GetSimpleItemText(string Text)
    {
      // Items are shown without their file extension.
      return base.GetSimpleItemText(CFileHelper.GetFilenameWithoutExtension(Text));
    }

    /// <summary>
    /// Inside a subdirectory, closing goes up one level and reloads; the page closes only when the
    /// stack is empty.
    /// </summary>
    public override Task OnPageSchliessen()
    {
      if (m_CurSubDir.Count > 0)
      {
        m_CurSubDir.RemoveAt(m_CurSubDir.Count - 1);
        return this.Reload();
      }

      return base.OnPageSchliessen();
    }

    /// <summary>
    /// Directory rows navigate by pushing their name onto the stack, and file rows are opened.
    /// </summary>
    private async void Open(CListViewItemFile Item)
    {
      if (Item.m_IsDirectory)
      {
        m_CurSubDir.Add(Item.m_Name);
        await Reload();
      }
      else
      {
        OpenDocumentFile(Item);
      }
    }

    /// <summary>
    /// A callback set from outside takes precedence over the subclass's own file handling.
    /// </summary>
    protected virtual void OpenDocumentFile(CListViewItemFile Item)
    {
      if (OpenDocumentFileCallback != null)
      {
        OpenDocumentFileCallback(Item.m_IFile);
      }
      else
      {
        this.OpenDocumentFile(Item.m_IFile);
      }
    }

    protected abstract void OpenDocumentFile(MFFSFile FileItem);

    /// <summary>
    /// Date defaults to descending, size to ascending, and every other column follows the base
    /// class.
    /// </summary>
    protected override bool IstDefaultSortierRichtungAufsteigend(string Spalte)
    {
      if (Spalte.Equals(SortierSpalte_Datum))
      {
        return false;
      }
      else if (Spalte.Equals(SortierSpalte_Groesse))
      {
        return true;
      }
      else
      {
        return base.IstDefaultSortierRichtungAufsteigend(Spalte);
      }
    }

    protected virtual void AddMenueEintrag_Sortieren()
    {
      AddMenuButton("Sortieren", new T_MenuAction(() =>
      {
        this.OnWaehleSortierung();
      }), false);
    }

    protected override void AddMenueEintraege()
    {
      AddMenueEintrag_Sortieren();

      // The download entry appears only when a download page factory is set and it reports a
      // download. The download receives the current subdirectory stack.
      if (m_CreateDownloadPage != null)
      {
        if (m_CreateDownloadPage.HasDownload())
        {
          AddMenuButton("vom Server laden", new T_MenuAction(() =>
          {
            m_CreateDownloadPage.StarteDownload(this, m_CurSubDir);
          }), true);
        }
      }
    }

    /// <summary>
    /// The entry that matches the current column and direction is marked with a "[X] " prefix.
    /// Selecting an entry stores the column and direction, then notifies OnChangedSortierung.
    /// </summary>
    private void AddSortAction(List<CAction> Actions, string Bezeichnung, string Spalte, bool Aufsteigend)
    {
      string acBezeichnung = Bezeichnung;
      if (m_CurrentSortierSpalte.Equals(Spalte)
        && m_CurrentSortierRichtungAufsteigend == Aufsteigend)
      {
        acBezeichnung = "[X] " + acBezeichnung;
      }

      Actions.Add(new CAction(new Command(() =>
      {
        this.m_CurrentSortierSpalte = Spalte;
        this.m_CurrentSortierRichtungAufsteigend = Aufsteigend;
        OnChangedSortierung();
      }), acBezeichnung));
    }

    private string GetSortBezeichnung(string BezeichnungOben, string BezeichnungUnten)
    {
      return BezeichnungOben + " -> " + BezeichnungUnten;
    }

    /// <summary>
    /// Produces two entries per column: ascending labelled "top -&gt; bottom", and descending with
    /// the labels reversed.
    /// </summary>
    private void AddSortAction(List<CAction> Actions, string BezeichnungOben, string BezeichnungUnten, string Spalte)
    {
      AddSortAction(Actions, GetSortBezeichnung(BezeichnungOben, BezeichnungUnten), Spalte, true);
      AddSortAction(Actions, GetSortBezeichnung(BezeichnungUnten, BezeichnungOben), Spalte, false);
    }

    /// <summary>
    /// Only date and name are offered, giving four entries such as "alt -&gt; jung" for ascending
    /// date. ShowData runs even when the selection is cancelled.
    /// </summary>
    private async void OnWaehleSortierung()
    {
      List<CAction> actions = new List<CAction>();

      AddSortAction(actions, "alt", "jung", SortierSpalte_Datum);
      AddSortAction(actions, "A", "Z", SortierSpalte_Name);

      CAction? action = await CAction.SelectAction(actions, this, "Sortieren");
      if (action != null)
      {
        action.DoAction(null);
      }
      ShowData();
    }

    /// <summary>
    /// Supplies the path segments used in the page subtitle; by default these are only the stacked
    /// subdirectories.
    /// </summary>
    protected virtual void GetCompleteSubDir(List<string> SubDir)
    {
      SubDir.AddRange(m_CurSubDir);
    }

    protected class CListViewListenModus_Open : CListViewListenModus_DateiListe
    {
      public CListViewListenModus_Open(PageDateiListeBase _Parent)
        : base(_Parent, "Öffnen", "swipe_oeffnen.png")
      {
      }

      public override void OnSelectItem(CListViewItemFile Item)
      {
        this.m_Parent.Open(Item);
      }
    }

    protected class CListViewListenModus_FileInfo : CListViewListenModus_DateiListe
    {
      public CListViewListenModus_FileInfo(PageDateiListeBase _Parent)
        : base(_Parent, "Info", "swipe_details.png")
      {
      }

      public override void OnSelectItem(CListViewItemFile Item)
      {
        string Text = Item.GetFileInfoAsText();
        string Title = "Information";

        if (Item.IsShortInfoText())
        {
          m_Parent.DisplayAlert(Title, Text, "OK");
        }
        else
        {
          m_Parent.StartNewPage(new PageShowText(Title, Text));
        }
      }
    }

    /// <summary>
    /// Example: main title "Projekte" with subdirectories a and b gives "Projekte (a/b)"; at the
    /// root the title is unchanged.
    /// </summary>
    public string GetPageSubTitleWithDirectory(string MainTitle)
    {
      StringBuilder sb2 = new StringBuilder(MainTitle);

      List<string> m_SubDir = new List<string>();
      GetCompleteSubDir(m_SubDir);

      if (m_SubDir.Count > 0)
      {
        sb2.Append(" (");
        for (int i = 0; i < m_SubDir.Count; i++)
        {
          if (i > 0)
          {
            sb2.Append("/");
          }
          sb2.Append(m_SubDir[i]);
        }
        sb2.Append(")");
      }

      return sb2.ToString();
    }

    public class FileInfoConverter_LastWriteTimeToDisplayString : IValueConverter
    {
      /// <summary>
      /// List items are turned into their last-write-time text; any other value passes through
      /// unchanged, as it also does in ConvertBack.
      /// </summary>
      public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
      {
        if (value is CListViewItemFile)
        {
          return (value as CListViewItemFile).GetLastWriteTimeToDisplayString();
        }
        return value;
      }

      public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
      {
        return value;
      }
    }
  }
}
