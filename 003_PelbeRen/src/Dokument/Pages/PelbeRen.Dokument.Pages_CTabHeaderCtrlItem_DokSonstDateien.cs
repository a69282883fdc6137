/*
 * Lists a document's other files in a searchable list view, grouped under one heading row per file
 * extension. InitDataBk feeds each file name into CSonstigeDateiItemUeberschriftListe. That list
 * keeps headings sorted and unique by binary search, and each heading keeps its files the same
 * way. The result is flattened into m_Daten as heading, its files, next heading and so on, and
 * each entry then checks whether its file is already in the local cache. Cached files are drawn
 * bold and blue. Tapping a file starts the download-and-open task. The swipe action offers open,
 * share and, where the platform supports it, open in an external app. The Old class is a simpler
 * variant that hands the file list to PageSonstigeDateien as frame content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;
using WebServerBase.Base;
using WebServerBase.Pages;


namespace PelbeRen.Dokument.Pages
{
    // -----------------------------------------------------------------------------------------------------------------------------
    public class CTabHeaderCtrlItem_DokSonstDateienOld : CTabHeaderCtrlItem_FrameContentList
    {
        /// <summary>
        /// The file list shown by this frame-content variant.
        /// </summary>
        private XmlElementSonstigeDateien m_SonstigeDateien;
        /// <summary>
        /// Passed on to PageSonstigeDateien to pick the local cache used for the files.
        /// </summary>
        private string m_CacheType;

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_DokSonstDateienOld(PageBaseWithProgress _ParentContentPage, XmlElementSonstigeDateien _SonstigeDateien, string _CacheType)
            : base(_ParentContentPage, "sonst. Dateien")
        {
            m_SonstigeDateien = _SonstigeDateien;
            m_CacheType = _CacheType;
        }

        //------------------------------------------------------------------------------------------------
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            // Hands the file names as a string list to PageSonstigeDateien, which builds frame
            // content without a frame title.
            PageSonstigeDateien.BuildFrameContent_WithoutFrameTitle(m_ParentContentPage, content, m_SonstigeDateien.GetAsValueListString(), m_CacheType);
        }
    }



    // -----------------------------------------------------------------------------------------------------------------------------
    public abstract class CSonstigeDateiItemBase : CSimpleListEntry, IMatchSuchbegriff, IComparable
    {
        /// <summary>
        /// Text shown in the list and the key for sorting. For a file it is the name without
        /// extension; for a heading it is the extension plus "-Dateien".
        /// </summary>
        protected string m_VisibleName;
        /// <summary>
        /// Selects the local cache used to look up and download files. Headings pass an empty
        /// string.
        /// </summary>
        protected string m_CacheType;

        //---------------------------------------------------------------------------------------
        public CSonstigeDateiItemBase(string _VisibleName, string _CacheType)
        {
            m_VisibleName = _VisibleName;
            m_CacheType = _CacheType;
        }

        //------------------------------------------------------------------------------------
        public int CompareTo(object _obj)
        {
            // Compares case-insensitively by visible name and returns 0 for any other object.
            // BinarySearch in the heading and file lists relies on this. All headings share the
            // "-Dateien" suffix, so headings sort by extension, for example "DOCX-Dateien" before
            // "PDF-Dateien".
            if (_obj is CSonstigeDateiItemBase)
            {
                CSonstigeDateiItemBase Other = _obj as CSonstigeDateiItemBase;
                return CCompare.CompareNoCase(m_VisibleName, Other.m_VisibleName);
            }
            else
                return 0;
        }

        //------------------------------------------------------------------------------------------------
        protected override string GetText()
        {
            // The list row shows the visible name, not the full file name.
            return m_VisibleName;
        }

        //------------------------------------------------------------------------------------------------
        public virtual void InitExistenceInCache()
        {
        }

        //------------------------------------------------------------------------------------------------
        public virtual void Execute(PageBaseWithProgress Parent)
        {
        }

        /// <summary>
        /// Used by the search; each subclass decides what a term is matched against.
        /// </summary>
        public abstract bool Match(string Suchbegriff);
    }

    // -------------------------------------------------------------
    public class CSonstigeDateiItemDatei : CSonstigeDateiItemBase
    {
        /// <summary>
        /// The full file name including extension, used for searching, the cache lookup and
        /// downloads.
        /// </summary>
        private string m_Filename;
        /// <summary>
        /// False until InitExistenceInCache runs, so the row starts in the not-cached look.
        /// </summary>
        private bool m_bFileExistsInCache;

        //---------------------------------------------------------------------------------------
        public CSonstigeDateiItemDatei(string _VisibleName, string _Filename, string _CacheType)
            : base(_VisibleName, _CacheType)
        {
            m_Filename = _Filename;
        }
        //---------------------------------------------------------------------------------------
        public override bool Match(string Suchbegriff)
        {
            // Searches the full file name, so a term such as "pdf" also matches by extension.
            return CCommon.Contains(m_Filename, Suchbegriff);
        }

        //---------------------------------------------------------------------------------------
        public void GetValues(List<CSonstigeDateiItemBase> Daten)
        {
            // A file adds just itself when the list is flattened.
            Daten.Add(this);
        }

        //---------------------------------------------------------------------------------------
        protected override Microsoft.Maui.Graphics.Color GetTextColor()
        {
            // Cached files get the blue color and uncached files the normal foreground color.
            if (!m_bFileExistsInCache)
            {
                return MFColors.m_ColorForeground;
            }
            else
            {
                return MFColors.m_GetBlueColor;
            }
        }

        //---------------------------------------------------------------------------------------
        protected override FontAttributes GetFontAttributes()
        {
            // Bold marks files already present in the local cache.
            if (!m_bFileExistsInCache)
            {
                return FontAttributes.None;
            }
            else
            {
                return FontAttributes.Bold;
            }
        }

        //---------------------------------------------------------------------------------------
        public override void InitExistenceInCache()
        {
            // Only checks the local cache for the file and downloads nothing.
            ObbeNex.AcrIOReplacement.MFFSFile file = CSonstigeDateienverwaltung.GetFileFromLokalCache(m_Filename, m_CacheType);
            m_bFileExistsInCache = file.Exists;
        }

        //---------------------------------------------------------------------------------------
        public override void Execute(PageBaseWithProgress Parent)
        {
            // All three file actions run through CNachladenDateiTaskHelper.Starte with a delegate
            // and differ only in the final step: execute, share or open externally.
            CNachladenDateiTaskHelper.Starte(Parent, delegate() { return CSonstigeDateienverwaltung.DownloadAndExecuteFile(Parent, m_Filename, m_CacheType); });
        }
        //---------------------------------------------------------------------------------------
        public void OnTeilen(PageBaseWithProgress Parent)
        {
            CNachladenDateiTaskHelper.Starte(Parent, delegate() { return CSonstigeDateienverwaltung.DownloadAndShareFile(Parent, m_Filename, m_CacheType); });
        }
        //---------------------------------------------------------------------------------------
        public void OnExternOeffnen(PageBaseWithProgress Parent)
        {
            CNachladenDateiTaskHelper.Starte(Parent, delegate() { return CSonstigeDateienverwaltung.DownloadAndOpenExtern(Parent, m_Filename, m_CacheType); });
        }
    }

    // -------------------------------------------------------------
    public class CSonstigeDateiItemUeberschrift : CSonstigeDateiItemBase
    {
        /// <summary>
        /// The uppercased extension that every file under this heading shares.
        /// </summary>
        public string m_Extension;
        /// <summary>
        /// The files under this heading, kept sorted by visible name by
        /// CSonstigeDateiItemUeberschriftListe.AddFile.
        /// </summary>
        public List<CSonstigeDateiItemDatei> m_Dateien = new List<CSonstigeDateiItemDatei>();

        //---------------------------------------------------------------------------------------
        public CSonstigeDateiItemUeberschrift(string _Extension)
            : base(_Extension + "-Dateien", "")
        {
            // The base class already holds the visible name extension + "-Dateien"; this keeps the
            // bare extension as well.
            m_Extension = _Extension;
        }

        //---------------------------------------------------------------------------------------
        protected override Microsoft.Maui.TextAlignment GetHorizontalTextAlignment()
        {
            // Headings are centred, bold, white on blue, so they stand apart from file rows.
            return Microsoft.Maui.TextAlignment.Center;
        }

        //---------------------------------------------------------------------------------------
        protected override FontAttributes GetFontAttributes()
        {
            return FontAttributes.Bold;
        }

        //---------------------------------------------------------------------------------------
        protected override Microsoft.Maui.Graphics.Color GetBkColor()
        {
            return MFColors.m_MFBlau;
        }

        //---------------------------------------------------------------------------------------
        protected override Microsoft.Maui.Graphics.Color GetTextColor()
        {
            return Microsoft.Maui.Graphics.Colors.White;
        }

        //---------------------------------------------------------------------------------------
        public void GetValues(List<CSonstigeDateiItemBase> Daten)
        {
            // The heading goes first and its files follow in sorted order, which gives the flat
            // list its grouped layout.
            Daten.Add(this);
            foreach (CSonstigeDateiItemDatei Datei in m_Dateien)
            {
                Datei.GetValues(Daten);
            }
        }

        //---------------------------------------------------------------------------------------
        public override bool Match(string Suchbegriff)
        {
            // A heading matches when any of its files matches, so a search keeps the heading above
            // matching files. A heading with no files never matches.
            foreach (CSonstigeDateiItemDatei x in m_Dateien)
            {
                if (x.Match(Suchbegriff))
                {
                    return true;
                }
            }
            return false;
        }
    }

    // -------------------------------------------------------------
    public class CSonstigeDateiItemUeberschriftListe : List<CSonstigeDateiItemUeberschrift>
    {
        //---------------------------------------------------------------------------------------
        public CSonstigeDateiItemUeberschriftListe()
        {
        }

        //------------------------------------------------------------------------------------
        private CSonstigeDateiItemUeberschrift GetOrCreate(string Extension)
        {
            // A probe entry is built only to search by. If an equal heading exists, the probe is
            // discarded and the existing one is returned.
            CSonstigeDateiItemUeberschrift NewEntry = new CSonstigeDateiItemUeberschrift(Extension);
            int Index = this.BinarySearch(NewEntry);
            if (Index >= 0)
            {
                return this[Index];
            }
            else
            {
                // A negative BinarySearch result is the complement of the insertion point.
                // Example: with [DOCX, PDF], searching JPG returns ~1, so the new heading is
                // inserted at 1, giving [DOCX, JPG, PDF].
                Index = ~Index;
                this.Insert(Index, NewEntry);
                return NewEntry;
            }
        }

        //---------------------------------------------------------------------------------------
        public void AddFile(string Filename, string CacheType)
        {
            // Uppercasing puts "a.pdf" and "b.PDF" under the same heading.
            string Extension = CFileHelper.GetExtension(Filename).ToUpper();
            CSonstigeDateiItemUeberschrift Ueberschrift = GetOrCreate(Extension);

            // Files compare by visible name, the name without extension, case-insensitively. If
            // "Plan.pdf" is already listed, "plan.PDF" finds it and is dropped.
            CSonstigeDateiItemDatei NewEntry = new CSonstigeDateiItemDatei(CFileHelper.GetFilenameWithoutExtension(Filename), Filename, CacheType);
            int Index = Ueberschrift.m_Dateien.BinarySearch(NewEntry);
            if (Index < 0)
            {
                Index = ~Index;
                Ueberschrift.m_Dateien.Insert(Index, NewEntry);
            }
        }

        //---------------------------------------------------------------------------------------
        public void GetValues(List<CSonstigeDateiItemBase> Daten)
        {
            // Headings are emitted in their sorted order, each followed by its files.
            foreach (CSonstigeDateiItemUeberschrift Ueberschrift in this)
            {
                Ueberschrift.GetValues(Daten);
            }
        }
    }

    // ------------------------------------------------
    public class CTabHeaderCtrlItem_DokSonstDateien : CTabHeaderCtrlItem_ListViewMitSuche<CSonstigeDateiItemBase>
    {
        /// <summary>
        /// The raw file names, read once in InitDataBk.
        /// </summary>
        private XmlElementValueList_String m_SonstigeDateien;
        /// <summary>
        /// The page used for the alerts, the action picker and the file tasks.
        /// </summary>
        private PageBaseWithProgress m_Parent;
        private string m_CacheType;
        /// <summary>
        /// The flat heading-and-file list that the list view shows and searches. It stays empty
        /// until InitDataBk fills it.
        /// </summary>
        private List<CSonstigeDateiItemBase> m_Daten = new List<CSonstigeDateiItemBase>();
        /// <summary>
        /// The grouped, sorted structure from which m_Daten is flattened.
        /// </summary>
        private CSonstigeDateiItemUeberschriftListe m_Ueberschriften = new CSonstigeDateiItemUeberschriftListe();

        //---------------------------------------------------------------------------------------
        public CTabHeaderCtrlItem_DokSonstDateien(PageBaseWithProgress _ParentContentPage, XmlElementValueList_String _SonstigeDateien, string _CacheType)
            : base("sonst. Dateien")
        {
            m_SonstigeDateien = _SonstigeDateien;
            m_Parent = _ParentContentPage;
            m_CacheType = _CacheType;
        }

        //---------------------------------------------------------------------------------------
        public override bool NeedsDataProcessingInBackground()
        {
            // Always true, so this tab always reports that it has data work to do in InitDataBk.
            return true;
        }

        //---------------------------------------------------------------------------------------
        public override void InitDataBk()
        {
            // Each name is grouped and sorted into m_Ueberschriften, and duplicates within a
            // heading are dropped by AddFile.
            foreach (string wert in m_SonstigeDateien.GetList())
            {
                m_Ueberschriften.AddFile(wert, m_CacheType);
            }

            // umwandeln in eine flache Liste
            m_Ueberschriften.GetValues(m_Daten);

            // Runs the cache check for every entry. Headings use the empty base version, and files
            // set their cached flag.
            foreach (CSonstigeDateiItemBase Datei in m_Daten)
            {
                Datei.InitExistenceInCache();
            }
        }

        //---------------------------------------------------------------------------------------
        protected override Microsoft.Maui.Controls.DataTemplate CreateDataTemplate()
        {
            // das muss hier von der Kindklasse erterben werden, sonst klappt das mit der Ableitung im DataTemplate nicht
            SwipeItems swipeItems = new SwipeItems()
            {
                SwipeHelper.CreateSwipeItemForListViewItem("Details", "swipe_details.png", OnItemOption)
            };

            // One "Details" swipe item is attached to each row and calls OnItemOption with the
            // row's item.
            return CSimpleListEntry.CreateDataTemplate(Microsoft.Maui.LineBreakMode.NoWrap, null, swipeItems);
        }

        //---------------------------------------------------------------------------------------
        protected async void OnItemOption(object _Item)
        {
            // Only file rows have options; a heading row leads to a notice and nothing else.
            CSonstigeDateiItemDatei Item = _Item as CSonstigeDateiItemDatei;
            if (Item == null)
            {
                await m_Parent.DisplayAlert("Hinweis", "Keine Optionen für Überschriften verfügbar.", "OK");
                return;
            }

            // "Öffnen" and "Teilen" are always offered; "extern öffnen" is added only when the
            // platform supports opening in an external app.
            List<CAction> Actions = new List<CAction>();

            Actions.Add(new CAction(new Microsoft.Maui.Controls.Command(delegate()
            {
                Item.Execute(m_Parent);
            }), "Öffnen"));

            Actions.Add(new CAction(new Microsoft.Maui.Controls.Command(delegate()
            {
                Item.OnTeilen(m_Parent);
            }), "Teilen"));

            if (PlattformSpecific.CPlattformSpecific.SupportOpenInExternalApp())
            {
                Actions.Add(new CAction(new Microsoft.Maui.Controls.Command(delegate()
                {
                    Item.OnExternOeffnen(m_Parent);
                }), "extern öffnen"));
            }

            // A null result means no action was chosen, and then nothing runs.
            CAction Action = await CAction.SelectActionAlsoIfOne(Actions, m_Parent, "Option");
            if (Action != null)
            {
                Action.DoAction(Item);
            }
        }

        //---------------------------------------------------------------------------------------
        protected override IList<CSonstigeDateiItemBase> GetBaseDataArray()
        {
            // The list view and its search work on this flat list, headings included.
            return m_Daten;
        }

        //---------------------------------------------------------------------------------------
        protected override CSuccessResult HabeDatenGeladen()
        {
            // Always reports success, because the data is already built in InitDataBk.
            return CSuccessResult.OK();
        }

        //---------------------------------------------------------------------------------------
        protected override void OnItemSelected(CSonstigeDateiItemBase Item)
        {
            // A tap on a file starts the download-and-open task; a tap on a heading does nothing,
            // because its Execute is empty.
            Item.Execute(m_Parent);
        }
    }
}
