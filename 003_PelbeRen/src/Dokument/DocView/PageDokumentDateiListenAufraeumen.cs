/*
 * Runs a three-step cleanup wizard for stored document files. The user first picks a cutoff date
 * in a month grid. The page then collects the files from the registered sources whose document
 * date is on or before that date, and deletes them after a second confirmation. Callers register
 * sources through the two Add overloads, and each source appends its candidates to the shared
 * m_ZuLoeschenDokumente list. The current step is held in m_AufraeumenStatus, which NextStep
 * advances, and both AddStartViews and LadeDaten_CanBlock switch on it; after deletion every
 * source reinitialises its index database.
 */
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.Dokument.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Pages;
using PlattformSpecific;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    class PageDokumentDateiListenAufraeumen : PageWithStartButtons
    {
        /// <summary>
        /// Candidates found in the collect step; the delete step walks this list by index.
        /// </summary>
        List<MFFSFile> m_ZuLoeschenDokumente = new();
        /// <summary>
        /// Files whose Delete call did not throw; comparing its count with m_ZuLoeschenDokumente
        /// shows how many failed.
        /// </summary>
        List<MFFSFile> m_GeloeschteDokumente = new();
        /// <summary>
        /// Registered sources, scanned in insertion order during collection and each refreshed
        /// after deletion.
        /// </summary>
        List<CAktualisierungSrcBase> m_SrcArray = new();
        /// <summary>
        /// Current wizard step; as an unset enum field it starts at the first member,
        /// Abfrage_DatumBis.
        /// </summary>
        T_AufraeumenStatus m_AufraeumenStatus;
        /// <summary>
        /// Cutoff date, inclusive: a document dated exactly on it is still collected.
        /// </summary>
        T_Datum m_AudraeumenBis;
        /// <summary>
        /// Created on the first pass through the date step and reused on later rebuilds, so the
        /// grid keeps its state.
        /// </summary>
        CAufraeumenMonthCtrl m_AufraeumenMonthCtrl;
        CStartButton m_BtnStarteLoeschen;


        internal PageDokumentDateiListenAufraeumen()
        {
            m_bHasShortcutPageSchliessen = true;
        }

        /// <summary>
        /// Advances to the next enum member and reloads the page. It is the action of both the
        /// start button and the confirm button, so the order of the T_AufraeumenStatus members is
        /// the wizard order.
        /// </summary>
        private async void NextStep()
        {
            m_AufraeumenStatus++;

            await Reload();
        }
        /// <summary>
        /// Called from the month grid. A calendar-week selection is rejected with an alert and
        /// leaves the previous cutoff unchanged; a day selection becomes the new cutoff and is
        /// shown on the start button at once.
        /// </summary>
        private async void SelectCleanUpMonthGrid(T_Datum AudraeumenBis, bool bIsKW)
        {
            if (bIsKW)
            {
                DisplayAlert("Achtung", "Bitte ein Datum und keine KW auswählen.", "Ok");
                return;
            }
            
            m_AudraeumenBis = AudraeumenBis;

            UpdateStartLoeschenButton();
        }

        /// <summary>
        /// Registers a source that scans the AppData subdirectory of the given document type, using
        /// that type's own index database.
        /// </summary>
        internal void Add(CDocumentTyp typ)
        {
            m_SrcArray.Add(new CAktualisierungSrcDocumentTyp(this, typ));
        }
        /// <summary>
        /// Registers a source over an existing file list, with date lookups done in the index
        /// database supplied by the caller.
        /// </summary>
        internal void Add(List<CListViewItemFile> Data, CDokumentIndexDatenbank IndexDatenbank)
        {
            m_SrcArray.Add(new CAktualisierungSrcFiles(this, Data, IndexDatenbank));
        }

        /// <summary>
        /// Base for a place documents come from. Subclasses set m_IndexDatenbank and implement
        /// AddDokumente, which appends files dated on or before the cutoff to the shared list and
        /// stops early once cancellation is requested.
        /// </summary>
        internal abstract class CAktualisierungSrcBase
        {
            protected PageDokumentDateiListenAufraeumen m_Parent;
            protected CDokumentIndexDatenbank? m_IndexDatenbank;

            internal CAktualisierungSrcBase(PageDokumentDateiListenAufraeumen _Parent)
            {
                m_Parent = _Parent;
            }

            internal abstract void AddDokumente(CancellationTokenSource CancelTokenSource, T_Datum AudraeumenBis, List<MFFSFile> ZuLoeschenDokumente);

            /// <summary>
            /// The document date comes from the index entry found by file name when that entry has
            /// a date. Otherwise the file's last write time is used, so files without an index
            /// entry are still judged by age.
            /// </summary>
            protected void AddZuLoeschenBeiBedarf(MFFSFile File, T_Datum AudraeumenBis, List<MFFSFile> ZuLoeschenDokumente)
            {

                T_Datum Datum;
                int iFind;
                var Index = m_IndexDatenbank.FindItem(File.Name, out iFind);
                if (Index != null && Index.m_XmlDokDatum.Value != null)
                {
                    Datum = Index.m_XmlDokDatum.Value;
                }
                else
                {
                    Datum = new T_Datum();
                    Datum.InitFrom(File.LastWriteTime);
                }

                AddZuLoeschenBeiBedarf(File, Datum, AudraeumenBis, ZuLoeschenDokumente);
            }
            /// <summary>
            /// Compare(...) &lt;= 0 includes the cutoff day itself.
            /// </summary>
            protected void AddZuLoeschenBeiBedarf(MFFSFile File, T_Datum DokDatum, T_Datum AudraeumenBis, List<MFFSFile> ZuLoeschenDokumente)
            {
                if (DokDatum.Compare(AudraeumenBis) <= 0)
                {
                    ZuLoeschenDokumente.Add(File);
                }
            }

            /// <summary>
            /// Reinitialises the index database after deletion; a source without a database does
            /// nothing.
            /// </summary>
            internal void Aktualisieren()
            {
                m_IndexDatenbank?.InitDatenbankNow(m_Parent);
            }
        }
        /// <summary>
        /// Source for one document type: files in the AppData subdirectory "Dok_" plus the type,
        /// filtered by the extension "X" plus the type.
        /// </summary>
        internal class CAktualisierungSrcDocumentTyp : CAktualisierungSrcBase
        {
            CDocumentTyp m_DocumentTyp;

            internal CAktualisierungSrcDocumentTyp(PageDokumentDateiListenAufraeumen _Parent, CDocumentTyp _DocumentTyp) : base(_Parent)
            {
                m_DocumentTyp = _DocumentTyp;

                // The index database is created once per source here; the same instance serves the
                // date lookups and the refresh after deletion.
                m_IndexDatenbank = m_DocumentTyp.CreateIndexDatenbank();
            }

            internal override void AddDokumente(CancellationTokenSource CancelTokenSource, T_Datum AudraeumenBis, List<MFFSFile> ZuLoeschenDokumente)
            {
                var ext = "X" + m_DocumentTyp.Type;

                var Files = CPathHelper.GetFilesNow(CFileSystem.CreateSubdirectory(MFFSFileSystem.Current.AppData, "Dok_" + m_DocumentTyp.Type));

                // The index is loaded before the loop so that the date lookups in
                // AddZuLoeschenBeiBedarf use its entries; the cancellation token is passed along
                // as well.
                m_IndexDatenbank.InitDatenbankNow(m_Parent, CancelTokenSource);

                foreach(var File in Files)
                {
                    // Checked per file, so a page close stops the scan between files; files
                    // already added stay in the list.
                    if (CancelTokenSource.IsCancellationRequested)
                        return;

                    if( CFileHelper.GetExtension(File.Name).Equals(ext))
                    {
                        AddZuLoeschenBeiBedarf(File, AudraeumenBis, ZuLoeschenDokumente);
                    }
                }
            }
        }
        /// <summary>
        /// Source over a caller-supplied list of file items.
        /// </summary>
        class CAktualisierungSrcFiles : CAktualisierungSrcBase
        {
            List<CListViewItemFile> m_Data;

            internal CAktualisierungSrcFiles(PageDokumentDateiListenAufraeumen _Parent, List<CListViewItemFile> _Data, CDokumentIndexDatenbank _IndexDatenbank) : base(_Parent)
            {
                m_Data = _Data;
                m_IndexDatenbank = _IndexDatenbank;
            }
            internal override void AddDokumente(CancellationTokenSource CancelTokenSource, T_Datum AudraeumenBis, List<MFFSFile> ZuLoeschenDokumente)
            {
                foreach ( var des in m_Data)
                {
                    // Items without a last write time are skipped entirely. For the rest, the date
                    // still comes from the index or from the file itself, not from this field.
                    if( des.m_LastWriteTime.HasValue)
                    {
                        if (CancelTokenSource.IsCancellationRequested)
                            return;

                        AddZuLoeschenBeiBedarf(des.m_IFile, AudraeumenBis, ZuLoeschenDokumente);
                    }
                }
            }
        }

        /// <summary>
        /// Month grid whose selections are forwarded to the page's SelectCleanUpMonthGrid.
        /// </summary>
        public class CAufraeumenMonthCtrl : CMonthGridBaseCtrl
        {
            PageDokumentDateiListenAufraeumen m_Parent;

            public CAufraeumenMonthCtrl(PageDokumentDateiListenAufraeumen _Parent, T_Datum Datum) :base(_Parent, Datum)
            {
                m_Parent = _Parent;
            }

            protected override void OnSelectGrid(T_Datum curDatum, bool bIsKW)
            {
                m_Parent.SelectCleanUpMonthGrid(curDatum, bIsKW);
            }
        }
        /// <summary>
        /// Wizard steps in order. NextStep increments the value, so the members must stay in this
        /// sequence.
        /// </summary>
        enum T_AufraeumenStatus
        {
            Abfrage_DatumBis,
            Dokumente_Sammeln,
            Dokumente_Loeschen

        }
        /// <summary>
        /// On the first call this builds the default cutoff and the controls; later calls reuse
        /// them, so a chosen date survives a rebuild.
        /// </summary>
        private void AddContent_Abfrage_DatumBis()
        {
            if (m_AufraeumenMonthCtrl == null)
            {
                // The default cutoff is derived from the current date: 90 is subtracted, Tag is
                // set to 1, and 1 more is subtracted; the user can change it in the grid.
                m_AudraeumenBis = new T_Datum();
                m_AudraeumenBis.SetCurrent();
                m_AudraeumenBis.Sub(90);
                m_AudraeumenBis.Tag = 1;
                m_AudraeumenBis.Sub(1);


                // The button text is left empty here and filled in by UpdateStartLoeschenButton
                // with the cutoff date.
                m_BtnStarteLoeschen = new CStartButton("", NextStep, null);
                m_AufraeumenMonthCtrl = new CAufraeumenMonthCtrl(this, m_AudraeumenBis);
            }

            AddStartView(m_AufraeumenMonthCtrl);
            AddStartView(m_BtnStarteLoeschen.GetMainView());

            UpdateStartLoeschenButton();
        }
        private void UpdateStartLoeschenButton()
        {
            m_BtnStarteLoeschen.m_Label.Text = $"Lösche alte Dokumenten - Downloads bis {m_AudraeumenBis}";
        }

        /// <summary>
        /// Shown after collection. With no candidates the confirm button is omitted, so the wizard
        /// cannot reach the delete step.
        /// </summary>
        private void AddContent_Dokumente_Sammeln()
        {
            if (m_ZuLoeschenDokumente.Count == 0)
            {
                AddStartTextNormal("Keine Dokumete gefunden.");
                return;
            }

            // Singular or plural is chosen by count: 1 gives "Dokument", any other count gives
            // "Dokumente".
            AddStartTextNormal($"{m_ZuLoeschenDokumente.Count} {(m_ZuLoeschenDokumente.Count == 1 ? "Dokument" : "Dokumente")} gefunden.");
            AddStartButton("Jetzt wirklich löschen.", NextStep);
        }

        /// <summary>
        /// Result line; for example, 3 of 4 deleted files shows "3/4 Dokumente gelöscht.", and a
        /// first number below the second means some deletions threw.
        /// </summary>
        private void AddContent_Dokumente_Loeschen()
        {
            AddStartTextNormal($"{m_GeloeschteDokumente.Count}/{m_ZuLoeschenDokumente.Count} {(m_GeloeschteDokumente.Count == 1 ? "Dokument" : "Dokumente")} gelöscht.");
        }
        protected override void AddStartViews()
        {
            switch (m_AufraeumenStatus)
            {
                case T_AufraeumenStatus.Abfrage_DatumBis:
                    AddContent_Abfrage_DatumBis();
                    break;
                case T_AufraeumenStatus.Dokumente_Sammeln:
                    AddContent_Dokumente_Sammeln();
                    break;
                case T_AufraeumenStatus.Dokumente_Loeschen:
                    AddContent_Dokumente_Loeschen();
                    break;
                default:
                    // Reached only if the status is moved past the last step.
                    AddStartTextNormal("interner Fehler: Unbekannter Status");
                    break;
            }
        }

        /// <summary>
        /// The date step has nothing to load; the grid works on in-memory state.
        /// </summary>
        private void LadeDaten_CanBlock_Abfrage_DatumBis()
        {
        }

        /// <summary>
        /// Collects candidates from every source. For the duration, a close handler is registered
        /// that cancels the token and returns true; it is removed again once the loop ends.
        /// </summary>
        private void LadeDaten_CanBlock_Dokumente_Sammeln()
        {
            CancellationTokenSource CancelTokenSource = new CancellationTokenSource();
            T_CanClosePageHandler ev = () =>
            {
                CancelTokenSource.Cancel();
                return Task.FromResult(true);
            };

            CanClosePageHandler.Add(ev);

            foreach (var Src in m_SrcArray)
            {
                Src.AddDokumente(CancelTokenSource, m_AudraeumenBis, m_ZuLoeschenDokumente);

                // Checked after each source, so no further source is started once cancellation is
                // requested.
                if (CancelTokenSource.IsCancellationRequested)
                    break;
            }
            CanClosePageHandler.Remove(ev);
        }
        /// <summary>
        /// Deletes the candidates one by one with progress; with 4 files, the first pass reports 0
        /// of 4 and the text "Lösche 1/4". A file whose Delete throws is skipped and not counted,
        /// and the loop goes on.
        /// </summary>
        private void LadeDaten_CanBlock_Dokumente_Loeschen()
        {
            for (int i = 0; i < m_ZuLoeschenDokumente.Count; i++)
            {
                SetProgress(i, m_ZuLoeschenDokumente.Count, $"Lösche {i + 1}/{m_ZuLoeschenDokumente.Count}");
                try
                {
                    m_ZuLoeschenDokumente[i].Delete();
                    m_GeloeschteDokumente.Add(m_ZuLoeschenDokumente[i]);
                }
                catch (Exception)
                {
                    continue;
                }
            }

            // Runs after all deletions, so each index database is reinitialised once against the
            // changed files.
            foreach (var Src in m_SrcArray)
            {
                Src.Aktualisieren();
            }
        }

        protected override void LadeDaten_CanBlock()
        {
            switch (m_AufraeumenStatus)
            {
                case T_AufraeumenStatus.Abfrage_DatumBis:
                    LadeDaten_CanBlock_Abfrage_DatumBis();
                    break;
                case T_AufraeumenStatus.Dokumente_Sammeln:
                    LadeDaten_CanBlock_Dokumente_Sammeln();
                    break;
                case T_AufraeumenStatus.Dokumente_Loeschen:
                    LadeDaten_CanBlock_Dokumente_Loeschen();
                    break;
            }


        }
    }


}
