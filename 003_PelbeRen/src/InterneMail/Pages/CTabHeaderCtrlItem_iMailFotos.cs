/*
 * Holds the attachments of an internal mail being written. CFotosTabItem keeps a photo as a file
 * path, or as base64 content once it has been edited. The photo tab lists these items, puts new
 * camera or gallery photos at the top, and offers edit, information and delete per item. Edit
 * opens PageBearbeiteInterneMailGrafik, which writes back into the item. CIMailSonstigeDatei is
 * any other attachment: either base64 data, or the placeholder constant marking a document
 * referenced by name. The file tab lists these and adds document references without duplicates.
 */
using PelbeRen.FotoDoku.DocView;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Foto;
using ObbeNex.GalleryAccess;
using ObbeNex.Pages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using PlattformSpecific.GalleryAccess;
using System.Text;

namespace PelbeRen.InterneMail.Pages
{
    public class CFotosTabItem : IMatchSuchbegriff
    {
        public string m_ImageFilename { get; set; }
        public string m_ImageContentBase64 { get; set; }
        public string m_ImageExtension { get; set; }

        public CFotosTabItem()
        {
        }

        public bool Match(string Suchbegriff)
        {
            // Photos never match a search term.
            return false;
        }

        public long CalcSizeItem()
        {
            // Base64 content, when present, takes precedence over the file.
            if (!string.IsNullOrEmpty(this.m_ImageContentBase64))
            {
                return m_ImageContentBase64.Length;
            }
            MFFSFile f = MFFSFileSystem.GetFile(m_ImageFilename);
            if ((f != null) && f.Exists)
            {
                // Estimates the base64 size of the file. 3000 bytes gives 4*3000/3 = 4000, and
                // 1000 bytes gives 4000/3 = 1333 after integer division. A missing file counts as
                // 0.
                return 4 * f.Length / 3;
            }
            return 0;
        }


    }

    public class CTabHeaderCtrlItem_iMailFotos : CTabHeaderCtrlItem_ListViewMitSuche<CFotosTabItem>, ITabbedDialogBaseTab, ISelectFromFotoGallery
    {
        private delegate Task<CRelPath> T_FotoActionFct();

        public PageBaseWithProgress m_Parent;
        public List<CFotosTabItem> m_Data = new List<CFotosTabItem>();

        public CTabHeaderCtrlItem_iMailFotos(PageBaseWithProgress _Parent)
            : base("Fotos", null)
        {
            this.m_Parent = _Parent;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return DataTemplates.DataTemplate_Fotos.Create(this);
        }

        async void OnInformation(CFotosTabItem Item)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Speicher: " + CFileHelper.GetFileSizeText(Item.CalcSizeItem()));
            var InfoPict = await ImageHelper.GetPictSizeFromFileAsync(Item.m_ImageFilename);
            // Dimensions that cannot be read are shown as "unbekannt", and the reduced-image
            // details are then left out.
            string s = InfoPict != null
                ? string.Format("{0} x {1}", InfoPict.Value.Width, InfoPict.Value.Height)
                : "unbekannt";
            sb.AppendFormat("\nBild: {0}", s);
            if (InfoPict != null)
                CFotoDokuItemView_BearbeitenBase.AppendInfoReduziertesBild(ref sb, InfoPict.Value, Item.m_ImageFilename);

            await m_Parent.DisplayAlert("Information", sb.ToString(), "Ok");
        }

        public async void OnFotoLoeschen(CFotosTabItem Item)
        {
            if (await m_Parent.DisplayAlert("Achtung", "Wirklich Foto entfernen?", "Ja", "Nein"))
            {
                // Deletion only happens after confirmation. An item that is already gone from
                // m_Data is ignored.
                var idx = m_Data.IndexOf(Item);
                if (idx >= 0)
                {
                    m_Data.RemoveAt(idx);
                    UpdateListView();
                }
            }
        }

        protected override MFListViewMitSuche<CFotosTabItem> CreateListViewMitSuche()
        {
            var list = base.CreateListViewMitSuche();
            list.m_bBenoetigeSuchenContainer = false;
            // Uneven rows let each entry take the height of its content.
            list.HasUnevenRows = true;

            return list;
        }

        protected override IList<CFotosTabItem> GetBaseDataArray()
        {
            return m_Data;
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK();
        }

        View CreateAction(string Text, T_StartAction action)
        {
            return new CStartButton(Text, action).GetMainView();
        }

        protected override void InitContent(CStackLayout Content)
        {
            base.InitContent(Content);
            // Camera and gallery buttons are placed in a toolbar below the list.
            CToolbarUnten Toolbar = new CToolbarUnten();
            Toolbar.AddShortcutImageButton("foto_white.png", OnTakeFoto);
            Toolbar.AddShortcutImageButton("gallerie.png", OnFromMFGalerie);
            Content.Add(Toolbar.GetMainView());
        }

        void AddFoto(CRelPath Result)
        {
            // A null path, such as from a failed photo action, adds nothing.
            if (Result == null)
                return;
            CFotosTabItem NewItem = new CFotosTabItem();
            NewItem.m_ImageFilename = Result.GetFullname();
            // The newest photo goes in at index 0, so it shows first.
            m_Data.Insert(0, NewItem);
            UpdateListView();
        }

        async void OnFotoAction(T_FotoActionFct FotoActionFct)
        {
            CRelPath RelPath = null;

            // Any exception from the photo action is swallowed and RelPath stays null, which
            // AddFoto then ignores.
            try
            {
                RelPath = await FotoActionFct();
            }
            catch (Exception ex)
            {
                var res = ex.Message;
            }

            try
            {
                AddFoto(RelPath);
            }
            catch (Exception ex)
            {
                var res = ex.Message;
            }

        }

        void OnTakeFoto()
        {
            OnFotoAction(() => CFotoHelper.OnTakeFoto("MF_InterneMail"));
        }

        void OnFromMFGalerie()
        {
            // This tab is passed as the ISelectFromFotoGallery target, and its AddFromFotoGallery
            // routes a chosen path into AddFoto.
            CFotoHelper.OnSelectFromMFFotoGallery(m_Parent, this, true);
        }

        public void AddFromFotoGallery(CRelPath RelPath)
        {
            AddFoto(RelPath);
        }

        public void AddZusatzverzeichnisse(CGalleryDirectoryItemBase MainItem)
        {
        }


        public CDialogSuccessResult HasData()
        {
            // Reports data only when at least one photo is attached.
            return CDialogSuccessResult.OK(m_Data.Count > 0);
        }

        public bool NeedData()
        {
            return false;
        }

        public string GetFehlertext()
        {
            return "";
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        protected override string GetTextEmptyList()
        {
            return "Neues Foto: siehe unten";
        }

        public async void OnItemOption(CFotosTabItem Item)
        {
            List<CAction> actions = new List<CAction>();
            actions.Add(new CAction(new Command(() => OnItemClicked(Item)), "Bearbeiten"));
            actions.Add(new CAction(new Command(() => OnInformation(Item)), "Information"));
            actions.Add(new CAction(new Command(() => OnFotoLoeschen(Item)), "Löschen"));
            // SelectAction may return null, and then nothing is done.
            var Action = await CAction.SelectAction(actions, m_Parent, "Option");
            Action?.DoAction(null);
        }

        public void OnItemClicked(CFotosTabItem Item)
        {
            m_Parent.StartNewPage(new PageBearbeiteInterneMailGrafik(this, Item));
        }
    }

    public class CIMailSonstigeDatei : CSimpleListEntry_OneLineLeftRight, IMatchSuchbegriff, IComparable
    {
        /// <summary>
        /// Holds either base64 file content or m_strBase64PlatzhalterDokument for a document
        /// reference.
        /// </summary>
        public string m_Base64Data = "";
        public string m_FileName = "";
        public bool m_bDateiAusgewaehlt = true;

        public const string m_strBase64PlatzhalterDokument = ":Document:";

        public CIMailSonstigeDatei(string _Base64Data, string _FileName)
        {
            m_Base64Data = _Base64Data;
            m_FileName = _FileName;
        }

        public bool Match(string Suchbegriff)
        {
            return CCommon.Contains(m_FileName, Suchbegriff);
        }

        public int CompareTo(object _obj)
        {
            if (_obj is CIMailSonstigeDatei)
            {
                CIMailSonstigeDatei xf = _obj as CIMailSonstigeDatei;

                return CCompare.CompareNoCase(m_FileName, xf.m_FileName);
            }
            return 0;
        }

        protected override string GetTextLeft()
        {
            return m_FileName;
        }
        protected override string GetTextRight()
        {
            // A document reference has no size, so the right side stays empty.
            if (m_Base64Data == m_strBase64PlatzhalterDokument)
                return "";
            // Converts base64 length back to bytes: 4000 characters → 3000 bytes.
            return CFileHelper.GetFileSizeText((m_Base64Data.Length * 3) / 4);
        }
        protected override bool GetIsChecked()
        {
            return m_bDateiAusgewaehlt;
        }
        protected override bool GetIsCheckBoxVisible()
        {
            return true;
        }
        protected override bool GetIsCheckBoxEnabled()
        {
            return true;
        }
        /// <summary>
        /// The check state is kept per file in m_bDateiAusgewaehlt, which starts true.
        /// </summary>
        protected override void OnCheckedChanged(bool bNewValue)
        {
            m_bDateiAusgewaehlt = bNewValue;
        }
    }

    public class CTabHeaderCtrlItem_iMailSonstigeDateien : CTabHeaderCtrlItem_ListViewMitSuche<CIMailSonstigeDatei>, ITabbedDialogBaseTab
    {
        private PageBaseWithProgress m_Parent;
        public List<CIMailSonstigeDatei> m_Data = new List<CIMailSonstigeDatei>();

        public CTabHeaderCtrlItem_iMailSonstigeDateien(PageBaseWithProgress _Parent)
            : base("Dateien", null)
        {
            this.m_Parent = _Parent;
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public CDialogSuccessResult HasData()
        {
            return CDialogSuccessResult.OK(m_Data.Count > 0);
        }

        public bool NeedData()
        {
            return false;
        }

        protected override DataTemplate CreateDataTemplate()
        {
            return CSimpleListEntry_OneLineLeftRight.CreateDataTemplate();
        }

        protected override IList<CIMailSonstigeDatei> GetBaseDataArray()
        {
            return m_Data;
        }

        protected override CSuccessResult HabeDatenGeladen()
        {
            return CSuccessResult.OK();
        }

        /// <summary>
        /// Looks only at document placeholders and compares names without regard to case.
        /// </summary>
        bool HabeDocument(string DocName)
        {
            foreach(var item in m_Data)
            {
                if (item.m_Base64Data == CIMailSonstigeDatei.m_strBase64PlatzhalterDokument)
                {
                    if (CCompare.CompareNoCase(item.m_FileName, DocName) == 0)
                        return true;
                }
            }

            return false;
        }

        internal void AddDocument(string DocName)
        {
            // A document that is already listed is not added a second time.
            if (HabeDocument(DocName))
                return;

            var newItem = new CIMailSonstigeDatei(CIMailSonstigeDatei.m_strBase64PlatzhalterDokument, DocName);
            m_Data.Add(newItem);
        }
    }
}
