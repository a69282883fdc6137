/*
 * File list page for one document type. Each file is wrapped in CListViewItemDocFile together with
 * its entry from the type's index database, looked up by file name. That entry supplies the
 * document date shown instead of the file date, plus extra search matching. The index database is
 * created lazily in BuildList_CanBlock before the base list is built. Until then, lookups return
 * null. An optional filter manager narrows the list after the base's extra filter. Reload re-runs
 * the search, and loading blocks on a serial-number update.
 */
using PelbeRen.Base;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.Datenaktualisierung;
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.Dokument.Pages;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PelbeRen.Dokument.DocView
{
    /// <summary>
    /// List item for a document file; m_DBItem may be null when the file has no index entry.
    /// </summary>
    class CListViewItemDocFile : CListViewItemFile
    {
        public XmlElementDokumentIndexDBItem m_DBItem;
        private PageDokumentDateiListe m_Parent;

        /// <summary>
        /// Null when there is no index entry or its date is null.
        /// </summary>
        private T_Datum m_DokDatum
        {
            get
            {
                if (m_DBItem != null)
                {
                    if (m_DBItem.m_XmlDokDatum.Value!=null)
                    {
                        return m_DBItem.m_XmlDokDatum.Value;
                    }
                }

                return null;
            }
        }

        public CListViewItemDocFile(PageDokumentDateiListe _Parent, MFFSFile _File, XmlElementDokumentIndexDBItem _DBItem)
            : base(_File)
        {
            m_DBItem = _DBItem;
            m_Parent = _Parent;
        }

        /// <summary>
        /// Takes year, month and day from the document date and the time of day from the file. A
        /// document date with Jahr 0 leaves the file date unchanged.
        /// </summary>
        protected override DateTime GetFileLastWriteTime()
        {
            DateTime res = base.GetFileLastWriteTime();
            if (m_DokDatum != null)
            {
                if (m_DokDatum.Jahr > 0)
                {
                    res = new DateTime(m_DokDatum.Jahr, m_DokDatum.Monat, m_DokDatum.Tag, res.Hour, res.Minute, res.Second);
                }
            }

            return res;
        }

        /// <summary>
        /// The trailing "*" marks files with no document date: no index entry, or an entry with a
        /// null date. A date with Jahr 0 gets no mark, even though the file date is shown.
        /// </summary>
        public override string GetLastWriteTimeToDisplayString()
        {
            string res = base.GetLastWriteTimeToDisplayString();
            if (m_DokDatum == null)
            {
                res += "*";
            }

            return res;
        }

        /// <summary>
        /// The base file match is tried first; the index entry's own search is checked only if that
        /// fails.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (base.Match(Suchbegriff))
            {
                return true;
            }

            if (m_DBItem != null)
            {
                if (m_DBItem.MatchSuchbegriff(m_Parent, Suchbegriff))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public class PageDokumentDateiListe : PageDocDateiListeBase<CDokumentBaseDoc>
    {
        /// <summary>
        /// Hands download page creation to the document type.
        /// </summary>
        internal class CCreateDownloadPage_Dokument : CCreateDownloadPage
        {
            private CDocumentTyp m_DocumentTyp;

            internal CCreateDownloadPage_Dokument(CDocumentTyp _DocumentTyp)
            {
                m_DocumentTyp = _DocumentTyp;
            }

            public override PageStammdatenDateiDownload CreatePageStammdatenDateiDownload()
            {
                return m_DocumentTyp.CreatePageStammdatenDateiDownload();
            }
        }

        /// <summary>
        /// The document type whose files, index database, filters and update handling this page
        /// uses.
        /// </summary>
        public CDocumentTyp m_DocumentTyp;
        /// <summary>
        /// Stays null until the first BuildList_CanBlock call; afterwards it is reused for the
        /// page's lifetime.
        /// </summary>
        private CDokumentIndexDatenbank m_IndexDatenbank;
        /// <summary>
        /// May be null when the type creates no filter manager. In that case there are no filter
        /// shortcuts and no extra filtering.
        /// </summary>
        private CFilterVerwaltungDokumentDateiListe m_FilterVerwaltung;

        public PageDokumentDateiListe(CDocumentTyp _DocumentTyp)
        {
            m_DocumentTyp = _DocumentTyp;

            // The filter manager is created and given its initial filter before the list is first
            // built.
            m_FilterVerwaltung = m_DocumentTyp?.CreateFilterVerwaltung(this);
            m_FilterVerwaltung?.SetzeInitialenFilter();

            m_CreateDownloadPage = new CCreateDownloadPage_Dokument(m_DocumentTyp);

            m_AktualisierungDirect = new CAktualisierungDirect_DocTyp(m_DocumentTyp);
        }

        protected override CDokumentBaseDoc CreateDocument()
        {
            return m_DocumentTyp.CreateDoc();
        }

        public override string GetPageSubTitle()
        {
            return m_DocumentTyp.PluralName;
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.GetDatenstandInfoFromDocTyp(m_DocumentTyp);
        }

        /// <summary>
        /// Looks up by file name only, and the found index is discarded. It returns null before the
        /// index database exists.
        /// </summary>
        public XmlElementDokumentIndexDBItem FindIndexDBItem(MFFSFile file)
        {
            int iIndex;
            return m_IndexDatenbank?.FindItem(file.Name, out iIndex);
        }

        protected override CListViewItemFile CreateFileItem(MFFSFile file)
        {
            return new CListViewItemDocFile(this, file, FindIndexDBItem(file));
        }

        /// <summary>
        /// The database is created and initialized before base.BuildList_CanBlock runs, so file
        /// items created during that call can find their index entries.
        /// </summary>
        protected override IListViewItemSource<CListViewItemFile> BuildList_CanBlock()
        {
            if (m_IndexDatenbank==null)
            {
                m_IndexDatenbank = m_DocumentTyp.CreateIndexDatenbank();
                m_IndexDatenbank.InitDatenbankNow(this);
            }
            return base.BuildList_CanBlock();
        }

        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();

            AddMenuButton("Aufräumen", OnAufraumen);
        }

        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            m_FilterVerwaltung?.AddShortcutImages(null);
        }

        public CTabHeaderCtrlItem_DokumentDateiListeFilter GetCurFilter()
        {
            return m_FilterVerwaltung?.GetCurFilter();
        }

        /// <summary>
        /// A null list from the base is passed on as null. With no current filter the base result
        /// is returned unchanged; otherwise the matching items go into a new list, in their
        /// original order.
        /// </summary>
        public override List<CListViewItemFile> AnwendenZusatzfilter(List<CListViewItemFile> Array, CancellationToken cancelToken)
        {
            Array = base.AnwendenZusatzfilter(Array, cancelToken);
            if(Array==null)
            {
                return null;
            }

            CTabHeaderCtrlItem_DokumentDateiListeFilter CurFilter = GetCurFilter();
            if (CurFilter == null)
            {
                return Array;
            }

            List<CListViewItemFile> Result = new List<CListViewItemFile>();
            foreach (CListViewItemFile curItem in Array)
            {
                if (CurFilter.MatchtZusatzfilter(curItem))
                {
                    Result.Add(curItem);
                }
            }

            return Result;
        }

        public async Task StarteSucheNow()
        {
            await m_ListViewCtrl.StarteSuche().ConfigureAwait(false);
        }

        /// <summary>
        /// The search is restarted after the base reload so the list reflects the reloaded data.
        /// </summary>
        protected override async Task Reload()
        {
            await base.Reload();

            await StarteSucheNow().ConfigureAwait(false);
        }

        protected override void LadeDaten_CanBlock()
        {
            base.LadeDaten_CanBlock();

            // Blocks this loading thread until the serial-number update finishes; a failure in it
            // surfaces here wrapped in an AggregateException.
            CSeriennummernHelper.Current.Update().Wait();
        }

        private void OnAufraumen()
        {
            PageDokumentDateiListenAufraeumen page = new PageDokumentDateiListenAufraeumen();
            // Hands the cleanup page this page's data and index database. The database is still
            // null if the list has not been built yet.
            page.Add(m_Data, m_IndexDatenbank);

            StartNewPage(page);
        }

        protected override void InitVerfuegbareListenActions()
        {
            base.InitVerfuegbareListenActions();

            // Adds actions for creating reminders to this list's available actions.
            new CErinnerungErstellenDaten_Direkt(this).InitVerfuegbareListenActions(this, m_VerfuegbareListenActions);
        }
    }
}
