/*
 * Shows appointments as a month grid next to or above a list, with shortcut buttons for a new
 * appointment, today and a mine/all filter, plus menu entries for blocking time and the OS
 * calendar. A grid update calls AktualisiereListe, which awaits BuildListData; that asks
 * CTerminDoc on a worker thread to fill a fresh list for the grid's selection range, one build at
 * a time, and then hands a copy to the list control. External reference data is handled by
 * GoTo(string) and ErinnerungAusschalten: each moves the grid, rebuilds the list and then acts on
 * the matching entry. The remaining classes are edit pages: new items get defaults from the
 * selection and the planner options, and edits keep the old item's GUIDs.
 */
namespace PelbeRen.Termine.DocView
{
    using PelbeRen.Base;
    using PelbeRen.CalendarFromOS;
    using PelbeRen.InterneMail.Pages;
    using PelbeRen.Nutzer.XMLElement;
    using PelbeRen.Termine.Base;
    using PelbeRen.Termine.XMLElement;
    using ObbeNex.Base;
    using ObbeNex.Controls;
    using ObbeNex.Pages;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using WebServerBase.Zugangsdaten;
    using WebServerBase.Zugriffsrechte;

    /// <summary>
    /// Kapselt den Termine
    /// </summary>
    public class CTerminView : ObbeNex.DocView.CView, IMonthYearListHelper
    {
        public string CurrentSuchbegriff; // Suchbegriff für MonthView oder JahresListe - andere Suchbegriffe bleiben im Container hinterlegt

        /// <summary>
        /// Liste die bei UpdateUI erzeugt wird
        /// </summary>
        public CTerminListe m_TerminDataListe = new CTerminListe();

        /// <summary>
        /// Source of appointment data, caching and saving; the same object is also passed to the
        /// base view.
        /// </summary>
        public CTerminDoc m_TerminDoc;

        /// <summary>
        /// Wird in AddContent ausgewertet
        /// </summary>
        private ITerminWidgetStartApplicationWithData m_StartData;

        /// <summary>
        /// Its selection range decides which appointments the list shows, and its update event
        /// triggers a list rebuild.
        /// </summary>
        protected CMonthGridCtrl m_MonthGridCtrl;
        protected MFListViewMitSuche_Termin m_ListCtrl;
        /// <summary>
        /// Both filter buttons exist only when StammdatenIchFilter.HabeIchFilter_Termin() was true
        /// while the shortcuts were built.
        /// </summary>
        private CShortcutImage m_BtnIchFilter;
        private CShortcutImage m_BtnAlleFilter;
        /// <summary>
        /// Constructed with this view as its IMonthYearListHelper, so it reads the selection
        /// properties below.
        /// </summary>
        protected CMonthYearListHelper m_MonthYearListHelper;
        /// <summary>
        /// Grid selection carried over from the view replaced on an orientation change; UpdateUI
        /// applies it once.
        /// </summary>
        private CDoSelDateData m_DoSelDateData = null;

        /// <summary>
        /// _StartData stays null for a normal open; when set, AddContent hands it this view once
        /// and then drops it.
        /// </summary>
        public CTerminView(CTerminDoc _Doc, ITerminWidgetStartApplicationWithData _StartData = null) : base(_Doc)
        {
            m_MonthYearListHelper = new CMonthYearListHelper(this);
            m_TerminDoc = _Doc;
            m_StartData = _StartData;
            m_AktualisierungDirect = new Datenaktualisierung.CAktualisierungDirect_Termin();
        }

        /// <summary>
        /// Delegates the count of unsynchronised entries to the document; OnShowNotSync opens the
        /// page that lists them.
        /// </summary>
        protected override int GetCountNotSync()
        {
            return m_TerminDoc.GetCountNotSync();
        }

        protected async override void OnShowNotSync()
        {
            await StartNewPage(new CTerminView_NotSync(this));
        }

        #region Create UI
        /// <summary>
        /// The grid is created only once and starts on today, so the handler is attached once even
        /// though UpdateUI can run many times.
        /// </summary>
        private void CreateCtrls_MonthGridCtrl()
        {
            T_Datum AktuellerTag = new T_Datum();
            AktuellerTag.SetCurrent();

            if (m_MonthGridCtrl == null)
            {
                m_MonthGridCtrl = new CMonthGridCtrl(this, AktuellerTag);
                m_MonthGridCtrl.m_OnUpdateMonthGridCtrl += OnUpdateMonthGridCtrl;
            }
        }

        void OnUpdateMonthGridCtrl()
        {
            AktualisiereListe();
        }

        /// <summary>
        /// The base view returns false; subclasses override it to ask the list for a search
        /// container.
        /// </summary>
        protected virtual bool BenoetigeSuchenContainer()
        {
            return false;
        }

        /// <summary>
        /// Makes AktualisiereListe set m_bAlwaysShowSearch only after the first load, when the list
        /// first has data to judge.
        /// </summary>
        private bool m_bFirstCallAktualisiereListe = true;

        /// <summary>
        /// Runs on every UpdateUI but builds the list control only once, so the control and its
        /// event handler survive a rebuilt page.
        /// </summary>
        protected virtual void CreateCtrls_ListCtrl()
        {
            if (m_ListCtrl != null)
            {
                return;
            }

            // list
            m_ListCtrl = new MFListViewMitSuche_Termin(this);
            m_ListCtrl.HorizontalOptions = LayoutOptions.FillAndExpand;
            m_ListCtrl.VerticalOptions = LayoutOptions.FillAndExpand;

            // The ItemTemplate is a data template with a grid or other 
            // layout that presents the data in a format you find appropriate.
            m_ListCtrl.ItemTemplate = delegate ()
            {
                return CSimpleListEntry_FormatedText.CreateDataTemplate();
            };

            // list events
            m_ListCtrl.ItemTapped += OnItemTapped;

            // Set before any data arrives; the list stays in its progress state until
            // AktualisiereListe fills it.
            m_ListCtrl.m_bBenoetigeSuchenContainer = BenoetigeSuchenContainer();

            ShowListProgress();
        }

        /// <summary>
        /// A tapped item that is not a CTerminListEntryBase is ignored.
        /// </summary>
        private void OnItemTapped(object? sender, ItemTappedEventArgs e)
        {
            (e.Item as CTerminListEntryBase)?.Execute(this);
        }

        private void ShowListProgress()
        {
            m_ListCtrl.ShowProgress();
        }

        private void ShowListData()
        {
            m_ListCtrl.ShowListView();
        }

        private void CreateCtrls()
        {
            CreateCtrls_MonthGridCtrl();
            CreateCtrls_ListCtrl();
        }
        #endregion

        /// <summary>
        /// Both controls must exist before base.UpdateUI, because the base call builds the page
        /// container and AddContent places them in it.
        /// </summary>
        protected override void UpdateUI()
        {
            CreateCtrls();

            m_MonthGridCtrl.RemoveTouchEffekt();
            base.UpdateUI();                                    // m_PageContainer wird erzeugt und aktiv gesetzt
            m_MonthGridCtrl.AddTouchEffekt();


            // A handed-over selection is applied once after the rebuild and then cleared, so later
            // UpdateUI calls keep the user's current selection.
            if (m_DoSelDateData != null)
            {
                m_MonthGridCtrl.UpdateSelectionFrom(m_DoSelDateData);
                m_DoSelDateData = null;
            }
        }

        /// <summary>
        /// Landscape gives two equal columns (grid left, list right); portrait gives two equal rows
        /// (grid top, list bottom).
        /// </summary>
        protected virtual void AddContent_MainGridCtrl(bool bIsHoriz, CStackLayout Parent)
        {
            CGrid MainGrid = new CGrid();
            MainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            MainGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            if (bIsHoriz)
            {
                MainGrid.AddColumnDefinition(GridLength.Star);
                MainGrid.AddColumnDefinition(GridLength.Star);
                MainGrid.AddRowDefinition(GridLength.Star);

                MainGrid.Add(m_MonthGridCtrl, 0, 0);
                MainGrid.Add(m_ListCtrl, 1, 0);
            }
            else
            {
                MainGrid.AddColumnDefinition(GridLength.Star);
                MainGrid.AddRowDefinition(GridLength.Star);
                MainGrid.AddRowDefinition(GridLength.Star);

                MainGrid.Add(m_MonthGridCtrl, 0, 0);
                MainGrid.Add(m_ListCtrl, 0, 1);
            }

            Parent.Add(MainGrid);
        }

        /// <summary>
        /// The list load is started without waiting for it, so the start data is handled while the
        /// list may still be loading.
        /// </summary>
        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            AddContent_MainGridCtrl(bIsHoriz, Parent);
            AktualisiereListe();
            m_StartData?.BehandleTerminStart(this);
            m_StartData = null;
        }

        internal async Task OnLoeschen_DataUpdateAtServer(Termine.XMLElement.XmlElementTerminUpdateAtServerItem Item)
        {
            await m_TerminDoc.OnLoeschen_DataUpdateAtServer(Item);
        }

        /// <summary>
        /// Async void, so callers never wait for the list. The control gets a separate CTerminListe
        /// holding the entries, not the field itself, which the next BuildListData replaces with a
        /// new list.
        /// </summary>
        private async void AktualisiereListe()
        {
            m_ListCtrl.ItemsSource = null;
            ShowListProgress();
            await BuildListData();
            CTerminListe NewData = new CTerminListe();
            NewData.AddRange(m_TerminDataListe);
            m_ListCtrl.SetGesamtArray(NewData);

            if (m_bFirstCallAktualisiereListe)
            {
                m_bFirstCallAktualisiereListe = false;
                m_ListCtrl.m_bAlwaysShowSearch = m_ListCtrl.BenoetigeSuchenContainer();
            }

            ShowListData();
        }

        /// <summary>
        /// The plus button appears only with the right to create entries; "today" is always shown;
        /// the mine/all pair only when the filter is available.
        /// </summary>
        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            if (CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeNeuanlageZugang)
            {
                AddShortcutImageButton("plus.png", OnNeu);
            }
            AddShortcutImageButton("Heute.png", OnHeute);
            if (StammdatenIchFilter.HabeIchFilter_Termin())
            {
                m_BtnIchFilter = AddShortcutImageButton("ich.png", () => { OnIchFilter(true); });
                m_BtnAlleFilter = AddShortcutImageButton("alle.png", () => { OnIchFilter(false); });
                UpdateIchAlleFilter();
            }
            m_MonthYearListHelper.AddShortcutMenueEintraege();
        }

        /// <summary>
        /// "Freihalten" needs the same create right; the OS calendar entry appears only when access
        /// exists and is named by CCalendarFromOSAccess.
        /// </summary>
        protected override void AddMenueEintraege()
        {
            if (CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeNeuanlageZugang)
            {
                AddMenuButton("Freihalten", OnFreihalten);
            }

            if (CCalendarFromOSAccess.HasCalendarFromOSAccess())
            {
                AddMenuButton(CCalendarFromOSAccess.GetName(), OnCalendarFromOS);
            }
        }

        /// <summary>
        /// Exactly one of the two buttons is shown selected, following the shared static filter
        /// flag.
        /// </summary>
        private void UpdateIchAlleFilter()
        {
            m_BtnIchFilter.ShowSelected(StammdatenIchFilter.m_bNurMeineTermine);
            m_BtnAlleFilter.ShowSelected(!StammdatenIchFilter.m_bNurMeineTermine);
        }

        /// <summary>
        /// The flag lives on StammdatenIchFilter, not on this view, so it changes the filter
        /// wherever that flag is read.
        /// </summary>
        private void OnIchFilter(bool bIchFilter)
        {
            StammdatenIchFilter.m_bNurMeineTermine = bIchFilter;
            UpdateIchAlleFilter();
            AktualisiereListe();
        }

        private async void OnNeu()
        {
            await StartNewPage(new CTerminView_CreateNewTermin(m_TerminDoc));
        }

        #region RefDataFunctions
        /// <summary>
        /// m_Datum must be ten characters long: day at positions 0–1, month at 3–4, year at 6–9.
        /// The characters at 2 and 5 are not checked. Null, a wrong length, non-numeric parts or an
        /// invalid date make the method do nothing.
        /// </summary>
        public async void ErinnerungAusschalten(CErinnerungAusschaltenData m_Data)
        {
            T_Datum Datum = new T_Datum();
            bool bParseOk = false;

            if ((m_Data.m_Datum != null) && (m_Data.m_Datum.Length == 10))
            {
                bParseOk = true;
                bParseOk = bParseOk && int.TryParse(m_Data.m_Datum.Substring(0, 2), out Datum.Tag);
                bParseOk = bParseOk && int.TryParse(m_Data.m_Datum.Substring(3, 2), out Datum.Monat);
                bParseOk = bParseOk && int.TryParse(m_Data.m_Datum.Substring(6, 4), out Datum.Jahr);
                bParseOk = bParseOk && Datum.IsValid();
            }

            if (bParseOk)
            {
                // GoTo changes the selection and the list is rebuilt asynchronously, so the list
                // is built again for the new selection before the loop below reads it.
                await GoTo(Datum);

                if (CZugangsdaten.IstVerbindungsTypMobilKonverter)
                {
                    // Termine liegen im Konverter nicht vor
                    return;
                }

                // The list is rebuilt and every entry matching on all five fields, compared
                // without case, gets its reminder switched off; each match starts its own
                // unawaited save.
                await BuildListData();
                // bereits gelesene Termin verwenden
                foreach (CTerminListEntryBase EntryBase in m_TerminDataListe)
                {
                    if (EntryBase is CTerminListEntry)
                    {
                        CTerminListEntry TerminEntry = EntryBase as CTerminListEntry;
                        // Wraps the entry so its date and time can be compared as strings in the
                        // same form as the reference data.
                        CErinnerungsItem XmlRef = new CErinnerungsItem(TerminEntry.m_Data);
                        if ((CCompare.CompareNoCase(XmlRef.m_XmlGuid.Value, m_Data.m_GUID) == 0)
                            && (CCompare.CompareNoCase(XmlRef.m_XmlDatum.Value.ToString(), m_Data.m_Datum) == 0)
                            && (CCompare.CompareNoCase(XmlRef.m_XmlZeit.Value.ToString(), m_Data.m_Zeit) == 0)
                            && (CCompare.CompareNoCase(XmlRef.m_XmlAnlass.Value, m_Data.m_Anlass) == 0)
                            && (CCompare.CompareNoCase(XmlRef.m_XmlBeteiligte.Value, m_Data.m_Beteiligte) == 0))
                        {
                            ErinnerungAusschalten(TerminEntry.m_Data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// aufgerufen vom Service, wenn der Termin geaendert wurde - nach GoTo wird das element ausgewaehlt
        /// </summary>
        public async void GoTo(string RefData)
        {
            // RefData starts with eight digits: year at 0–3, month at 4–5, day at 6–7. Extra
            // characters do not affect the date but take part in the exact, case-sensitive match
            // against each entry's GetItemRefData().
            T_Datum Datum = new T_Datum();
            bool bParseOk = false;

            if ((RefData != null) && (RefData.Length >= 8))
            {
                bParseOk = true;
                bParseOk = bParseOk && int.TryParse(RefData.Substring(0, 4), out Datum.Jahr);
                bParseOk = bParseOk && int.TryParse(RefData.Substring(4, 2), out Datum.Monat);
                bParseOk = bParseOk && int.TryParse(RefData.Substring(6, 2), out Datum.Tag);
                bParseOk = bParseOk && Datum.IsValid();
            }

            if (bParseOk)
            {
                await GoTo(Datum);
                await BuildListData();

                // bereits gelesene Termin verwenden
                foreach (CTerminListEntryBase EntryBase in m_TerminDataListe)
                {
                    if (EntryBase is CTerminListEntry)
                    {
                        CTerminListEntry TerminEntry = EntryBase as CTerminListEntry;
                        if (TerminEntry.m_Data.GetItemRefData().Equals(RefData))
                        {
                            // Only the first matching entry is opened; the loop ends here.
                            TerminEntry.Execute(this);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entries without a reminder are skipped; otherwise a copy without a reminder is saved in
        /// place of the old item, and a refresh is scheduled for when the app reappears.
        /// </summary>
        private async void ErinnerungAusschalten(XmlElementTermin Termin)
        {
            if (!Termin.m_XmlErinnerung.Value)
            {
                return;
            }

            XmlElementTermin NewTermin = XmlElementTermin.MakeCopyOhneErinnerung(Termin);

            await m_TerminDoc.OnNewItemMain(Termin, NewTermin, true);

            AnwendenDoAktualisierungInOnAppAppearing();
        }
        #endregion

        #region GoTo
        /// <summary>
        /// Moves the grid and returns a task that is already completed. Awaiting it does not wait
        /// for any list rebuild, so callers that need the entries await BuildListData themselves.
        /// </summary>
        public Task GoTo(T_Datum Datum)
        {
            m_MonthGridCtrl.GoTo(Datum);
            return Task.FromResult(true);
        }

        public void OnHeute()
        {
            GoTo(T_Datum.Now);
        }
        #endregion

        #region Freihalten
        /// <summary>
        /// Opens the page for a new blocking entry, which defaults its category to blocked time.
        /// </summary>
        async void OnFreihalten()
        {
            await StartNewPage(new CTerminView_CreateNewFreihalten(m_TerminDoc));
        }
        #endregion

        #region IMonthYearListHelper
        /// <summary>
        /// These read straight from the grid, so they must not be used before CreateCtrls has
        /// created it.
        /// </summary>
        public T_Datum m_SelectionStart { get { return m_MonthGridCtrl.m_SelectionStart; } }
        public T_Datum m_SelectionEnde { get { return m_MonthGridCtrl.m_SelectionEnde; } }
        public T_Datum m_CurrentDatum { get { return m_MonthGridCtrl.m_CurrentDatum; } }

        /// <summary>
        /// Hooks for subclasses to use another range or to ignore the mine filter; this view uses
        /// the grid selection and always applies the filter.
        /// </summary>
        protected virtual T_Datum GetSelectionStart()
        {
            return m_SelectionStart;
        }

        protected virtual T_Datum GetSelectionEnde()
        {
            return m_SelectionEnde;
        }

        protected virtual bool BeachteIchFilter()
        {
            return true;
        }

        /// <summary>
        /// While ReopenCurrentDocument runs, BuildListData returns at once and keeps the old list,
        /// so grid updates during the reopen do not build from a half-cleared document.
        /// </summary>
        private bool bInReopenDocument = false;
        /// <summary>
        /// Only one build runs at a time; grid events, GoTo and ErinnerungAusschalten queue here.
        /// Each build fills its own list and replaces the field only when finished, so readers
        /// never see a half-filled list.
        /// </summary>
        private readonly SemaphoreSlim m_BuildListDataLock = new SemaphoreSlim(1, 1);
        public async Task BuildListData()
        {
            if (bInReopenDocument)
            {
                return;
            }

            await m_BuildListDataLock.WaitAsync();
            try
            {
                CTerminListe NeueListe = new CTerminListe();
                // The document work runs on a thread-pool thread; selection and filter are also
                // read there, inside the lambda.
                await Task.Run(async () =>
                {
                    await m_TerminDoc.BuildTerminDataListe(this, NeueListe, GetSelectionStart(), GetSelectionEnde(), BeachteIchFilter());
                });
                m_TerminDataListe = NeueListe;
            }
            finally
            {
                // Released in finally, so a failing build does not block later builds.
                m_BuildListDataLock.Release();
            }
        }
        #endregion

        /// <summary>
        /// Blocks until the document has loaded the cache around the current month and the pending
        /// update data.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            DateTime AktuelleZeit = DateTime.Now;

            m_TerminDoc.EnsureCache(new CMonatJahr(AktuelleZeit.Year, AktuelleZeit.Month), 2).Wait();
            m_TerminDoc.UpdateTerminDocPendingUpdateData().Wait();
        }

        /// <summary>
        /// Order: drop and reload pending updates, clear the cache, then redraw the grid. The flag
        /// is reset even when a step fails. The list rebuild is not awaited, so OK is returned
        /// before the list is loaded.
        /// </summary>
        protected override async Task<CSuccessResult> ReopenCurrentDocument()
        {
            bInReopenDocument = true;
            try
            {
                m_TerminDoc.ClearPendingUpdateData();
                await m_TerminDoc.UpdateTerminDocPendingUpdateData();
                m_TerminDoc.ClearCache();
                m_MonthGridCtrl.UpdateMonthGridCtrl();
            }
            finally
            {
                bInReopenDocument = false;
            }
            AktualisiereListe();
            return CSuccessResult.OK(null);
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropTermin;
        }

        #region OrientationChange
        protected override bool BehandleOrientationChange()
        {
            return true;
        }

        /// <summary>
        /// A new view from the document takes over the grid selection and is pushed before this
        /// page is removed, so only one appointment view stays on the stack; its AddContent then
        /// chooses the layout for the new orientation.
        /// </summary>
        protected override async void OnBehandleOrientationChange()
        {
            CTerminView OtherDoc = m_TerminDoc.CreateTerminView();
            OtherDoc.m_DoSelDateData = m_MonthGridCtrl.GetDataForDoSelDate();
            await StartNewPage(OtherDoc);

            Navigation.RemovePage(this);
        }
        #endregion


        #region ITerminViewKapselung
        public override string GetPageSubTitle()
        {
            return "Planer";
        }

        /// <summary>
        /// Marks this view as the month view; CreateOtherView builds the year-list view from a new
        /// document created with null.
        /// </summary>
        public virtual bool IsMonthView()
        {
            return true;
        }

        public virtual PageBaseWithProgress GetPage()
        {
            return this;
        }

        public virtual PageBaseWithProgress CreateOtherView()
        {
            return new CTerminDoc_JahresListe(null).CreateView_JahresListe();
        }
        #endregion

        /// <summary>
        /// The returned task is not awaited; the OS calendar page opens on its own.
        /// </summary>
        private void OnCalendarFromOS()
        {
            StartNewPage(new PelbeRen.CalendarFromOS.PageCalendarFromOS());
        }
    }

    /// <summary>
    /// Edit page with a single status tab.
    /// </summary>
    class CTerminView_ChangeStatus : CTerminView_Edit
    {
        public CTerminView_ChangeStatus(CTerminDoc _TerminDoc, XmlElementTermin _OldContent) : base(_TerminDoc, _OldContent)
        {
        }

        protected override void GetTabs(IList<ITabbedDialogBaseTab> Array)
        {
            AddTab(Array, new Pages.CTabHeaderCtrlItem_ChangeStatus(this));
        }

        /// <summary>
        /// NewItem is overwritten with the old item. Without the right to edit any employee, its
        /// user list is cleared, and the base call then adds the old item's users, so afterwards it
        /// holds exactly those users.
        /// </summary>
        protected override CSuccessResult OnUpdateData(XmlElementTermin NewItem)
        {
            NewItem.CopyFrom(m_OldContent);
            if (!HabeEingabeFuerBeliebigeMitarbeiter)
            {
                NewItem.m_XmlNutzerArray.GetList().Clear();
            }
            return base.OnUpdateData(NewItem);
        }
    }

    /// <summary>
    /// Shared base for new entries; the initial item is a fresh XmlElementTermin filled by
    /// InitDefault.
    /// </summary>
    public abstract class CTerminView_CreateNewBase : CTerminView_EditBase
    {
        public CTerminView_CreateNewBase(CTerminDoc TerminDoc, string _SubTitle) : base(TerminDoc, _SubTitle)
        {
        }

        protected override XmlElementTermin CreateInitalItem()
        {
            XmlElementTermin Item = new XmlElementTermin();
            InitDefault(Item);
            return Item;
        }

        /// <summary>
        /// The start date is the grid's selection start when the document has a view, otherwise
        /// today; the time is the current time. The end is the start plus one hour unless the hour
        /// is already 23: 14:30 gives 15:30, 23:15 stays 23:15. Reminder, reminder time, category
        /// and status come from the planner options.
        /// </summary>
        protected virtual void InitDefault(XmlElementTermin Item)
        { 
            T_Datum Datum = T_Datum.Now;
            T_Zeit Zeit = T_Zeit.Now;

            if(m_TerminDoc.m_TerminView != null)
            {
                Datum = new T_Datum(m_TerminDoc.m_TerminView.m_SelectionStart);
            }

            Zeit.RundeSekundenAufGanzeMinuten();

            Item.m_XmlZeitstempel.Value = CZeitstempelHelper.GetFromDateTime(Datum, Zeit);
            Item.m_XmlEnde.Value.CopyFrom(Item.GetStartzeit());
            if (Item.m_XmlEnde.Value.Stunde < 23)
            {
                Item.m_XmlEnde.Value.Stunde++;
            }
            if (!String.IsNullOrEmpty(m_DefaultNutzer))
            {
                XMLElementNutzer Nutzer = new XMLElementNutzer();
                Nutzer.m_XmlName.Value = m_DefaultNutzer;
                Item.m_XmlNutzerArray.GetList().Add(Nutzer);
            }
            Item.m_XmlErinnerung.Value = CTerminplanerOptions.Current.m_bErinnerung;
            Item.m_XmlErinnerungszeit.Value = CTerminplanerOptions.Current.m_Erinnerungszeit;
            Item.m_XmlKategorie.Value = CTerminplanerOptions.Current.m_Kategorie;
            Item.m_XmlStatus.Value = CTerminplanerOptions.Current.m_Status;
        }

        /// <summary>
        /// Runs after the base check succeeds. Without input for internal participants, the user
        /// list is replaced by the default user alone; an empty default name or a name that
        /// CSeriennummernHelper cannot find returns an error naming that user.
        /// </summary>
        protected override CSuccessResult OnUpdateData(XmlElementTermin NewItem)
        {
            CSuccessResult sc = base.OnUpdateData(NewItem);
            if (!CSuccessResult.Success(sc))
            {
                return sc;
            }

            if (!m_bHabeEingabeInternBeteiligte)
            {
                // Wenn kein Mitarbeiter sollte der Default-Nutzer bei den Beteiligten angezeigt werden
                XMLElementNutzer? DefaultNutzer = null;
                if (!String.IsNullOrEmpty(m_DefaultNutzer))
                {
                    DefaultNutzer = PelbeRen.ZeitmgmtBase.Base.CSeriennummernHelper.Current.GetNutzerItemZuName(m_DefaultNutzer);
                }
                if (DefaultNutzer == null)
                {
                    return CSuccessResult.Fehler(String.Format("Nur Termine für \"sich selber\" erlaubt. Nutzer \"{0}\" nicht gefunden.", m_DefaultNutzer));
                }
                NewItem.m_XmlNutzerArray.GetList().Clear();
                NewItem.m_XmlNutzerArray.GetList().Add(DefaultNutzer);
            }
            return CSuccessResult.OK(null);
        }
    }

    class CTerminView_CreateNewFreihalten : CTerminView_CreateNewBase
    {
        public CTerminView_CreateNewFreihalten(CTerminDoc TerminDoc) : base(TerminDoc, "Freihalten")
        {
        }

        /// <summary>
        /// Same defaults as a new entry, with the category then set to the blocked-time type.
        /// </summary>
        protected override void InitDefault(XmlElementTermin Item)
        {
            base.InitDefault(Item);
            Item.m_XmlKategorie.Value = XmlElementTermin.TERMINTYP_FREIHALTEN;
        }
    }

    /// <summary>
    /// Shows one CKundeDirekt per customer that the parent page was given.
    /// </summary>
    class CTabHeaderCtrlItem_TerminKundenDirekt : CTabHeaderCtrlItem_KundenDirekt, ITabEditTerminItem
    {
        public CTabHeaderCtrlItem_TerminKundenDirekt(CTerminView_CreateNewTermin _Parent) : base(_Parent)
        {
            foreach (PelbeRen.Kunden.XMLElement.XmlElementKunde Item in _Parent.m_KundenDirekt)
            {
                m_Data.Add(new CKundeDirekt(Item));
            }
        }

        /// <summary>
        /// Does nothing; the customers come from the parent's list in the constructor.
        /// </summary>
        public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
        {
        }

        /// <summary>
        /// Adds every selected customer to the item's customer list, after the customers already in
        /// it.
        /// </summary>
        public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
        {
            foreach (CKundeDirekt Item2 in m_Data)
            {
                if (Item2.m_bKundeAusgewaehlt)
                {
                    Item.m_XmlKundenArray.GetList().Add(Item2.m_Kunde);
                }
            }
            return CSuccessResult.OK(null);
        }
    }

    public class CTerminView_CreateNewTermin : CTerminView_CreateNewBase
    {
        /// <summary>
        /// Must be filled before the tabs are built; when it has entries, the direct-customer tab
        /// replaces the normal customer tab.
        /// </summary>
        public List<PelbeRen.Kunden.XMLElement.XmlElementKunde> m_KundenDirekt = new List<PelbeRen.Kunden.XMLElement.XmlElementKunde>();
        public CTerminView_CreateNewTermin(CTerminDoc TerminDoc) : base(TerminDoc, "Termin")
        {
        }

        protected override void AddTabKunden(IList<ITabbedDialogBaseTab> Array)
        {
            if (m_KundenDirekt.Count > 0)
            {
                AddTab(Array, new CTabHeaderCtrlItem_TerminKundenDirekt(this));
            }
            else
            {
                base.AddTabKunden(Array);
            }
        }
    }

    class CTerminView_Edit : CTerminView_EditBase
    {
        /// <summary>
        /// The subtitle reads "Ändern Freihalten" or "Ändern Termin", depending on whether the old
        /// item is a blocking entry.
        /// </summary>
        public CTerminView_Edit(CTerminDoc _TerminDoc, XmlElementTermin _OldContent) : 
            base(_TerminDoc, "Ändern " + (_OldContent.IstFreihalten() ? "Freihalten" : "Termin"))
        {
            m_OldContent = _OldContent;
        }

        /// <summary>
        /// Returns the old item object itself as the starting content.
        /// </summary>
        protected override XmlElementTermin CreateInitalItem()
        {
            return m_OldContent;
        }

        /// <summary>
        /// Without the right to edit any employee, the old users are added to NewItem; both GUIDs
        /// are copied so the saved item keeps the old item's identity and its series link.
        /// </summary>
        protected override CSuccessResult OnUpdateData(XmlElementTermin NewItem)
        {
            if (!HabeEingabeFuerBeliebigeMitarbeiter)
            {
                NewItem.m_XmlNutzerArray.GetList().AddRange(m_OldContent.m_XmlNutzerArray.GetList());
            }
            NewItem.m_XmlGuid.Value = m_OldContent.m_XmlGuid.Value;
            NewItem.m_XmlGuidWiederkehrenderTermin.Value = m_OldContent.m_XmlGuidWiederkehrenderTermin.Value; 
            return base.OnUpdateData(NewItem);
        }
    }
}
