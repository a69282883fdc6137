/*
 * Drives the photo-gallery tab. A list view shows the rows of the current directory, and a stack
 * of parent contents supports drill-down and back navigation. Tapping a directory tile descends
 * into it, and tapping a picture toggles its selection. In single-select mode, the first selection
 * closes the page. The back button runs in three modes. During a copy it requests cancellation.
 * With selected pictures in the current directory it copies them on a background task and hands
 * the resulting paths to the parent page. Otherwise it pops one level.
 */
using System.Text;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using PlattformSpecific.GalleryAccess;
using PlattformSpecific.NotificationImpl;
using SkiaSharp;

namespace ObbeNex.GalleryAccess;
public class CTabHeaderCtrlItem_Gallerie
    : CTabHeaderCtrlItem_ListView<CShowGallerieLineItem>, IGalleryView
{
    #region Var

    /// <summary>
    /// Parent contents from the root to just above m_CurItem, most recent last. It is empty at the
    /// root.
    /// </summary>
    private List<CShowGallerieContent> m_CallStack = new List<CShowGallerieContent>();
    private PageSelectFromFotoGalleryBase m_Parent;
    #endregion
    #region Init

    public CTabHeaderCtrlItem_Gallerie(PageSelectFromFotoGalleryBase _Parent)
        : base("Foto-Gallerie", null)
    {
        m_Parent = _Parent;
        // Navigation starts at the parent page's main content with an empty stack.
        m_CurItem = m_Parent.m_MainContentItem;
    }
    #endregion
    #region Override

    protected override DataTemplate CreateDataTemplate()
    {
        return DataTemplate_GalleryAccess.Create(this);
    }
    protected override void SetItemSource()
    {
        // Clearing the source first makes the list view rebuild even when the same list instance
        // is assigned again.
        m_ListView.ItemsSource = null;
        m_ListView.ItemsSource = m_CurItem.m_ShowItemArray;
    }
    #endregion
    #region Vars

    public CShowGallerieContent m_CurItem;
    #endregion
    #region Private

    private void UpdateView()
    {
        // The selected row is restored after the source swap only if it exists in the new
        // directory's rows. Image loads still running for the old rows are cancelled before the
        // swap.
        CShowGallerieLineItem KeepSelection = m_ListView.SelectedItem as CShowGallerieLineItem;
        CActiveImageWithZoomTasks.CancelImageLoading();
        m_ListView.SelectedItem = null;
        m_ListView.ItemsSource = m_CurItem.m_ShowItemArray;
        if (m_CurItem.m_ShowItemArray.IndexOf(KeepSelection) >= 0)
        {
            m_ListView.SelectedItem = KeepSelection;
        }
        m_Parent.UpdateTitle();
    }
    #endregion
    #region IGalleryView

    /// <summary>
    /// SubIndex selects the tile within the row, 0 to 2 for left to right. An index with no item is
    /// ignored.
    /// </summary>
    public void OnTapItem(
        object _LineItem,
        int SubIndex)
    {
        if (_LineItem is CShowGallerieLineItem_SubDir)
        {
            CGalleryDirectoryItemBase Item = (_LineItem as CShowGallerieLineItem_SubDir).GetSafeItem(SubIndex);
            // Find returns null for a directory without a prebuilt child, and the tap then does
            // nothing.
            CShowGallerieContent ChildItem = m_CurItem.Find(Item);
            if (ChildItem != null)
            {
                m_CallStack.Add(m_CurItem);
                // The cache of the directory being left is reset before moving down into the
                // child.
                m_CurItem.ResetCache();
                m_CurItem = ChildItem;
                UpdateView();
            }
        }
        if (_LineItem is CShowGallerieLineItem_Pictures)
        {
            CShowGallerieLineItem_Pictures PictItem = _LineItem as CShowGallerieLineItem_Pictures;
            CGalleryPictureItemBase Item = PictItem.GetSafeItem(SubIndex);
            if (Item != null)
            {
                Item.m_bSelected = !Item.m_bSelected;
                // Only the tapped slot's selection property is raised, so just that tile
                // refreshes.
                PictItem.DoNotifyPropertyChangedNow("IsSelected_" + CShowGallerieLineItem.GetLCR(SubIndex));
                if (!m_Parent.m_bMultiSelect && Item.m_bSelected == true)
                {
                    m_Parent.OnPageSchliessen();
                }
            }
        }
    }
    #endregion
    #region Bilder kopieren
    private bool m_bModusBilderuebernahme = false;
    private bool m_bDoCancelBilderuebernahme = false;
    /// <summary>
    /// Returns a new file with a name not yet taken in the folder, or null once a cancel is
    /// requested. The time prefix is fixed on entry. Example at 14:03:05 for a.jpg: the loop tries
    /// a.jpg, then 140305_a.jpg, then 140305_1_a.jpg, and so on.
    /// </summary>
    private MFFSFile CreateDestFile(MFFSDirectory DestFolder, string Filename)
    {
        int iCount = 0;
        string Filenameprefix = "";
        DateTime CTime = DateTime.Now;

        while (!m_bDoCancelBilderuebernahme)
        {
            string DestFilename = string.Format("{0}{1}", Filenameprefix, Filename);
            if (!DestFolder.FileExists(DestFilename))
            {
                return DestFolder.CreateFile(DestFilename);
            }
            Filenameprefix = string.Format(
                "{0:HHmmss}{1}_",
                CTime,
                iCount > 0 ? string.Format("_{0}", iCount) : "");
            iCount++;
        }
        return null;
    }
    #endregion
    #region IGalleryView
    /// <summary>
    /// Returns true when the press was handled here. It returns false only at the root with nothing
    /// selected, which leaves the back action to the caller.
    /// </summary>
    public bool HandleBackButtonPressed()
    {
        #region Modus CancelBilderuebernahme
        // While a copy is running, the first press only sets the cancel flag. The worker checks
        // this flag before each picture.
        if (m_bModusBilderuebernahme)
        {
            m_bDoCancelBilderuebernahme = true;
            return true;
        }
        #endregion
        #region Modus ZurueckGalerie
        List<CGalleryPictureItemBase> PictureItemArray = new List<CGalleryPictureItemBase>();
        List<CGalleryDirectoryItemBase> DirectoryItemArray = new List<CGalleryDirectoryItemBase>();
        List<CGalleryPictureItemBase> SelPictArray = new List<CGalleryPictureItemBase>();
        // Only pictures of the directory currently shown are collected. Selections made in other
        // directories do not start a copy from here.
        m_CurItem.m_ParentItem.Append(PictureItemArray, DirectoryItemArray);

        foreach (CGalleryPictureItemBase s in PictureItemArray)
        {
            if (s.m_bSelected)
            {
                SelPictArray.Add(s);
            }
        }
        if (SelPictArray.Count > 0)
        {
            #region Dateien kopieren
            CObject.ASSERT(m_Content is CStackLayoutView);
            List<CRelPath> UebernommeneBilder = new List<CRelPath>();
            CStackLayout vstack = new CStackLayout();
            // From now on, back presses cancel instead of navigating. The progress view replaces
            // the tab content after the task has started.
            m_bModusBilderuebernahme = true;
            CLabel lblInfo;
            ProgressBar progress;
            vstack.Add(CCommon.CreateLabel("Übernehme Bilder"));
            vstack.Add(progress = new ProgressBar { ProgressColor = MFColors.m_MFBlau, HeightRequest = 8 });
            vstack.Add(lblInfo = CCommon.CreateTextLabel(""));

            _ = Task.Run(delegate ()
            {
                for (int i = 0; i < SelPictArray.Count; i++)
                {
                    CGalleryPictureItemBase Pict = SelPictArray[i];
                    // Progress is updated on the UI thread before the cancel check, so the counter
                    // advances once more even for a picture that is then skipped.
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        lblInfo.Text = string.Format("{0}/{1} {2}", i + 1, SelPictArray.Count, Pict.GetNameShort());
                        progress.Progress = 1.0 * (i + 1) / SelPictArray.Count;
                    });
                    if (m_bDoCancelBilderuebernahme)
                    {
                        break;
                    }
                    try
                    {
                        string Filepath;

                        #region Filename ermitteln
                        // A picture that is already a local file is referenced by its existing
                        // path and not copied.
                        if (Pict.IsAlreadyLokalFile(out Filepath))
                        {
                            CRelPath RelPath = new ObbeNex.Base.CRelPath("", "");
                            RelPath.InitFromFullPath(Filepath);
                            UebernommeneBilder.Add(RelPath);
                        }
                        else
                        {
                            T_Datum Datum = new T_Datum();
                            Datum.SetCurrent();
                            // Copies go into AppData/VonGallerie/<current date>, and both folders
                            // are created as needed.
                            MFFSDirectory DestFolder = MFFSFileSystem.Current.AppData.CreateSubdirectory("VonGallerie").CreateSubdirectory(Datum.ToString());
                            MFFSFile DestFile = CreateDestFile(DestFolder, Pict.GetNameShort());
                            using (System.IO.Stream FileStream = DestFile.Create())
                            {
                                // A path is recorded only when WriteTo reports success.
                                if (Pict.WriteTo(FileStream))
                                {
                                    FileStream.Flush();
                                    FileStream.Dispose();
                                    CRelPath RelPath = new ObbeNex.Base.CRelPath("", "");
                                    RelPath.InitFromFullPath(DestFile.FullName);
                                    UebernommeneBilder.Add(RelPath);
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception)
                    {
                    }
                }
                // Runs on the dispatcher after the loop ends, whether it finished or was
                // cancelled. It adds every path gathered so far to the parent and closes the page.
                m_Parent.Dispatcher.Dispatch(async delegate ()
                {
                    if (UebernommeneBilder.Count != SelPictArray.Count)
                    {
                        CNotificator.DoShowToast(string.Format("nur {0}/{1} übernommen", UebernommeneBilder.Count, SelPictArray.Count), ToastNotificatorDuration.Long);
                    }
                    foreach (CRelPath RelPath in UebernommeneBilder)
                    {
                        m_Parent.m_SelectFromFotoGallery.AddFromFotoGallery(RelPath);
                    }
                    m_Parent.DoCloseNow();
                });
            });
            m_Content = vstack.GetMainView();
            #endregion
            return true;
        }
        #endregion
        #region Modus Höber in Galerie
        // Back navigation: loads are cancelled and the current cache is reset before the parent is
        // popped off the stack.
        CActiveImageWithZoomTasks.CancelImageLoading();
        m_CurItem.ResetCache();
        if (m_CallStack.Count > 0)
        {
            m_CurItem = m_CallStack[m_CallStack.Count - 1];
            m_CallStack.RemoveAt(m_CallStack.Count - 1);
            UpdateView();
            return true;
        }
        return false;
        #endregion
    }
    /// <summary>
    /// Joins the short names from the root to the current directory with backslashes, for example
    /// A\B\C. At the root it is just the root name.
    /// </summary>
    public string GetPageSubTitle()
    {
        var sb = new StringBuilder();
        List<CShowGallerieContent> ShowItems = new List<CShowGallerieContent>();
        ShowItems.AddRange(m_CallStack);
        ShowItems.Add(m_CurItem);
        foreach (CShowGallerieContent s in ShowItems)
        {
            if (sb.Length > 0)
            {
                sb.Append(@"\");
            }
            sb.Append(s.m_ParentItem.GetNameShort());
        }
        return sb.ToString();
    }
    #endregion
    #region Status Bar Farbe Hack

    protected override void OnItemSelected(CShowGallerieLineItem Item)
    {
        // Clears the list selection once, 100 ms after a row is selected. Returning false stops
        // the timer after that single run.
        Device.StartTimer(TimeSpan.FromMilliseconds(100), delegate
        {
            m_ListView.SelectedItem = null;
            return false;
        });
    }
    #endregion
}
