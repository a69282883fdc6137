/*
 * Base content page that switches between three views supplied by a lazily created
 * PageBaseWithProgressContent: a progress container, a dialog area and the main data area, framed
 * by a top and a bottom toolbar. On appearing it first checks the multi-user login and then calls
 * Reload. Reload shows progress, runs LadeDaten_CanBlock on a background task, calls
 * AfterLoadData_UITask, records the orientation, rebuilds the content through AddContent and
 * switches to the data view. Opening a page through StartNewPage first acquires its document lock
 * in CanOpenPage. Closing runs the CanClosePage handlers, pops with one retry and then releases
 * the lock in OnPostPoppedFromNavigation. The lock is also released on sleep and taken again on
 * resume, and the menu is rebuilt from the virtual Add* hooks each time it is opened.
 */
using System;
using System.Collections.Generic;
using ObbeNex.App;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using ObbeNex.ValueConverter;
using System.Threading.Tasks;
using PlattformSpecific.NotificationImpl;
using PlattformSpecific;

namespace ObbeNex.Pages
{
    /// <summary>
    /// Subclasses plug in through virtual hooks such as LadeDaten_CanBlock, AfterLoadData_UITask,
    /// AddContent, AddMenueEintraege and GetDatenstandInfo, while this class owns the view
    /// switching, the lock and the close sequence.
    /// </summary>
    public class PageBaseWithProgress : KeyboardResizingAwareContentPage, ISetProgressInterface
    {
        public delegate void T_CallOnAppearingFct();
        public delegate Task<bool> T_CanClosePageHandler();
        /// <summary>
        /// Returns false to block termination and puts the reason in Meldung.
        /// </summary>
        public delegate bool T_CanTerminatedPageSafelyHandler(out string Meldung);
        public delegate void T_OnStopApplicationNowHandler();

        protected enum T_Orientation
        {
            ORIENTATION_UNKNOWN = 0,
            ORIENTATION_VERT = 1,
            ORIENTATION_HORIZ = 2,
        }

        /// <summary>
        /// Stays ORIENTATION_UNKNOWN until Reload first sets it, so IstHorizontaleAusrichtung
        /// reports false until then; later it is only updated in OnSizeAllocated once OnAppearing
        /// has completed.
        /// </summary>
        protected T_Orientation LastOrientation = T_Orientation.ORIENTATION_UNKNOWN;

        /// <summary>
        /// Raised by OnBackButtonPressed when the hardware back press is not consumed by a dialog
        /// or by the root page; the constructor subscribes the page to its own event.
        /// </summary>
        public event EventHandler AndroidBackButtonPressed;

        /// <summary>
        /// Created on first access through m_ContentHelper; the constructor reads m_ToolbarOben
        /// first, so it already exists during construction.
        /// </summary>
        PageBaseWithProgressContent _ContentHelper = null;
        /// <summary>
        /// True only between a successful AquireLock and the next ReleaseLock, so the lock is never
        /// released twice and OnResume knows whether to take it again.
        /// </summary>
        bool m_bDocumentLockObjectLockAquired = false;

        /// <summary>
        /// Key handed to CDocumentLock; when it is null or empty, OnResume does not try to take the
        /// lock again.
        /// </summary>
        protected string m_strDocumentLockObject;

        IAktualisierungDirect _AktualisierungDirect;
        /// <summary>
        /// Assigning a non-null updater turns on the menu option of the top toolbar; assigning null
        /// afterwards leaves that option on.
        /// </summary>
        protected IAktualisierungDirect m_AktualisierungDirect
        {
            get
            {
                return _AktualisierungDirect;
            }

            set
            {
                _AktualisierungDirect = value;
                if (_AktualisierungDirect != null)
                    m_ToolbarOben.m_bHasMenuOption = true;
            }
        }

        /// <summary>
        /// Back arrow in the top toolbar created in the constructor; UpdateUI shows it according to
        /// m_bHasShortcutPageSchliessen.
        /// </summary>
        CShortcutImage m_BtnClosePage = null;
        /// <summary>
        /// Filled by reference when the bottom toolbar is rebuilt; null until then, which is why
        /// UpdateBtnWarnung checks it.
        /// </summary>
        CShortcutImage m_BtnWarnung = null;

        protected bool m_bHasToolbarOben = true;
        /// <summary>
        /// Last requested visibility of the bottom toolbar, reused by UpdateShowToolbarUnten.
        /// </summary>
        public bool m_bLastShowToolbarUnten = true;
        /// <summary>
        /// When true the bottom toolbar is shown even if it has no visible shortcut.
        /// </summary>
        protected bool m_bAlwaysShowToolbarUnten = false;
        public bool m_bHasShortcutPageSchliessen = true;

        public static Thickness MainMargin = new Thickness(10, 10, 10, 10);
        public const int m_MainMaringLeftRight = 10;
        public const int m_MainMaringTopBottom = 10;

        private PageBaseWithProgressContent m_ContentHelper
        {
            get
            {
                if (_ContentHelper == null)
                    _ContentHelper = new PageBaseWithProgressContent(this);
                return _ContentHelper;
            }
        }

        protected CStackLayout m_MainPageContainer
        {
            get
            {
                return m_ContentHelper.m_MainPageContainer;
            }
        }

        public CProgressControl m_CtrlProgressContainer
        {
            get
            {
                return m_ContentHelper.m_CtrlProgressContainer;
            }
        }

        protected CDialogMenuCtrl m_Menu
        {
            get
            {
                return m_ContentHelper.m_Menu;
            }

            set
            {
                m_ContentHelper.m_Menu = value;
            }
        }

        public CToolbarWithMenuAndTitle m_ToolbarOben
        {
            get
            {
                return m_ContentHelper.m_ToolbarOben;
            }
        }

        public CToolbarUnten m_ToolbarUnten
        {
            get
            {
                return m_ContentHelper.m_ToolbarUnten;
            }
        }

        protected CDialogVerwaltung m_DialogVerwaltung
        {
            get
            {
                return m_ContentHelper.m_DialogVerwaltung;
            }
        }

        protected CStackLayout m_MainParentCtrl
        {
            get
            {
                return m_ContentHelper.m_MainParentCtrl;
            }
        }

        CLabel m_LblDatenstand
        {
            get
            {
                return m_ContentHelper.m_LblDatenstand;
            }
        }

        protected StackLayout m_VisibleOnOf
        {
            get
            {
                return m_ContentHelper.m_VisibleOnOf;
            }
        }

        /// <summary>
        /// Each handler is awaited in order by CanClosePage; the first one returning false keeps
        /// the page open.
        /// </summary>
        public List<T_CanClosePageHandler> CanClosePageHandler = new List<T_CanClosePageHandler>();
        /// <summary>
        /// Asked by CanTerminatedPageSafely; the first one returning false supplies the message.
        /// </summary>
        public List<T_CanTerminatedPageSafelyHandler> CanTerminatedPageSafelyHandler = new List<T_CanTerminatedPageSafelyHandler>();
        /// <summary>
        /// Run by OnStopApplicationNow before the lock is released.
        /// </summary>
        public List<T_OnStopApplicationNowHandler> OnStopApplicationNowHandler = new List<T_OnStopApplicationNowHandler>();

        /// <summary>
        /// Raised only after the page has been popped and its post-pop step has run.
        /// </summary>
        public event EventHandler CloseNowCompletedHandler;

        public PageBaseWithProgress()
        {
            // Taps outside an input field close the soft keyboard.
            HideSoftInputOnTapped = true;

            // The top toolbar back arrow uses the same close path as the hardware back button, so
            // CanClosePage is respected.
            m_BtnClosePage = m_ToolbarOben.AddShortcutImageButton("links.png", async () => { await OnPageSchliessen(); });

            Content = m_MainPageContainer.GetMainView();

            // The page draws its own toolbars, so the navigation bar and its back button are
            // hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            this.AndroidBackButtonPressed += PageBaseWithProgress_AndroidBackButtonPressed;
        }

        void PageBaseWithProgress_AndroidBackButtonPressed(object sender, EventArgs e)
        {
            OnAndroidBackButtonPressed();
        }

        public virtual string GetPageSubTitle()
        {
            return "";
        }

        public virtual string GetPageTitle()
        {
            string strTitle;

            strTitle = CProgrammInformation.GetPrgName();

            return strTitle;
        }

        /// <summary>
        /// Fire-and-forget because it is called from an event handler; the close proceeds after
        /// OnBackButtonPressed has already returned.
        /// </summary>
        protected virtual async void OnAndroidBackButtonPressed()
        {
            await OnPageSchliessen();
        }

        /// <summary>
        /// A visible dialog is closed first. On the root page false is returned so the system
        /// handles the press itself. Otherwise the event is raised and true consumes the press,
        /// with the actual close continuing asynchronously.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (m_DialogVerwaltung.IsVisible)
            {
                m_DialogVerwaltung.CloseDialog(true);
                return true;
            }

            if (Navigation.NavigationStack.Count == 1)
            {
                //System beendet die App
                return false;
            }

            AndroidBackButtonPressed?.Invoke(this, null);

            return true;
        }

        void ShowToolbarOben(bool bShow)
        {
            // Hidden in any case when the page has no top toolbar.
            m_ToolbarOben.GetMainView().IsVisible = bShow && m_bHasToolbarOben;
        }

        public void UpdateShowToolbarUnten()
        {
            ShowToolbarUnten(m_bLastShowToolbarUnten);
        }

        void ShowToolbarUnten(bool bShow)
        {
            m_bLastShowToolbarUnten = bShow;
            // Example: bShow true, m_bAlwaysShowToolbarUnten false and zero visible shortcuts
            // leaves the toolbar hidden; one visible shortcut shows it.
            m_ToolbarUnten.GetMainView().IsVisible = bShow && (m_bAlwaysShowToolbarUnten || m_ToolbarUnten.GetVisibleShortcutItemLength() > 0);
        }

        void ShowToolbarObenUnten(bool bShow)
        {
            ShowToolbarOben(bShow);
            ShowToolbarUnten(bShow);
        }

        /// <summary>
        /// Debug aid that traces each view's background colour and recurses into child lists with
        /// four underscores per level, so a view at depth 2 gets eight underscores.
        /// </summary>
        static void ShowBkColor(IView _vw, int Indent = 0)
        {
            View vw = _vw as View;
            if (vw != null)
            {
                CObject.TraceDebug(string.Format("{0} {1}", new string('_', Indent * 4), vw.BackgroundColor));
            }

            var vwList = _vw as IList<IView>;
            if ((vwList != null))
            {
                foreach (var vw2 in vwList)
                {
                    ShowBkColor(vw2, Indent + 1);
                }
            }
        }

        /// <summary>
        /// Hides toolbars, dialog area and data area and shows the progress container, so
        /// SetProgress calls pass their visibility check.
        /// </summary>
        public void ShowProgress()
        {
            ShowToolbarObenUnten(false);

            m_DialogVerwaltung.IsVisible = false;

            m_CtrlProgressContainer.IsVisible = true;

            ShowBkColor(m_CtrlProgressContainer.GetMainView(), 0);

            m_MainParentCtrl.IsVisible = false;
        }

        public delegate void T_AddToShortcutMenuFct();

        /// <summary>
        /// Extra callbacks run after AddShortcutMenueEintraege on every rebuild of the bottom
        /// toolbar.
        /// </summary>
        public List<T_AddToShortcutMenuFct> m_AddToShortcutMenuFctArray = new List<T_AddToShortcutMenuFct>();
        /// <summary>
        /// The bottom toolbar is cleared and rebuilt from scratch, so shortcuts must be added again
        /// each time; ShowToolbarUnten(true) still hides it if nothing visible was added.
        /// </summary>
        public void UpdateShortcutMenu()
        {
            m_ToolbarUnten.Clear();

            AddShortcutMenueEintraege();

            foreach (var item in m_AddToShortcutMenuFctArray)
            {
                item();
            }

            ShowToolbarUnten(true);
        }

        /// <summary>
        /// Called by Reload without being awaited. If PrepareGotoDataPage refuses, the method
        /// returns early and the current view stays as it is.
        /// </summary>
        public virtual async void ShowDataImmediate()
        {
            bool bSucc = await m_DialogVerwaltung.PrepareGotoDataPage();
            if(!bSucc)
                return;

            UpdateShortcutMenu();

            FadeOut_Immediate(m_DialogVerwaltung.GetMainView());

            FadeOut_Immediate(m_CtrlProgressContainer.GetMainView());
            ShowToolbarObenUnten(true);

            FadeIn_Immediate(m_MainParentCtrl.GetMainView());

            UpdateLayout();
        }

        /// <summary>
        /// Awaiting variant of ShowDataImmediate: the dialog area and the progress container are
        /// hidden one after the other before the data area is shown.
        /// </summary>
        public virtual async Task ShowData()
        {
            bool bSucc = await m_DialogVerwaltung.PrepareGotoDataPage();
            if (!bSucc)
                return;

            UpdateShortcutMenu();

            await FadeOut(m_DialogVerwaltung.GetMainView());

            await FadeOut(m_CtrlProgressContainer.GetMainView());
            ShowToolbarObenUnten(true);

            await FadeIn(m_MainParentCtrl.GetMainView());

            UpdateLayout();
        }

        /// <summary>
        /// Returns an already completed true result without touching the view, so callers that
        /// await it continue at once.
        /// </summary>
        public static Task<bool> FadeFromTo(View vw, double From, double To)
        {
            return Task.FromResult(true);
        }

        public static void FadeFromTo_Immediate(View vw, double From, double To)
        {
        }

        /// <summary>
        /// Does nothing when the view is already visible.
        /// </summary>
        public static void FadeIn_Immediate(View vw)
        {
            if (vw.IsVisible)
                return;

            vw.IsVisible = true;

            FadeFromTo_Immediate(vw, 0, 1);
        }

        public static Task<bool> FadeIn(View vw)
        {
            // An already visible view counts as a successful fade.
            if (vw.IsVisible)
                return Task.FromResult(true);

            vw.IsVisible = true;

            return FadeFromTo(vw, 0, 1);
        }

        public static void FadeOut_Immediate(View vw)
        {
            // An already hidden view is left untouched.
            if (!vw.IsVisible)
                return;

            FadeFromTo_Immediate(vw, 1, 0);

            vw.IsVisible = false;
        }

        public static async Task<bool> FadeOut(View vw)//Bool wenn die animation Succ ist oder nicht
        {
            if (!vw.IsVisible)
                return true;

            // The view is hidden only after the fade task has finished, and the fade's result is
            // returned.
            bool bOk = await FadeFromTo(vw, 1, 0);

            vw.IsVisible = false;

            return bOk;
        }

        /// <summary>
        /// Toolbars are hidden first, then progress and data area, so only the dialog area remains.
        /// </summary>
        public async Task ShowDialogCtrl()
        {
            ShowToolbarObenUnten(false);

            await FadeOut(m_CtrlProgressContainer.GetMainView());

            await FadeOut(m_MainParentCtrl.GetMainView());

            await FadeIn(m_DialogVerwaltung.GetMainView());
        }

        public async void ShowHtmlHilfe(CBaseResourceStringReader HtmlReader)
        {
            await StartNewPage(new PageHtmlViewer(HtmlReader));
        }

        protected virtual void AddTraceMenu()
        {
            // Offered only when trace file use is switched on.
            if (CTraceFile.Current.UseTraceFile)
            {
                AddMenuButton("Trace", () =>
                {
                    ShowTrace();
                });
            }
        }

        protected virtual void AddProgrammInfoMenu()
        {
            AddMenuButton("Info", () =>
            {
                ShowProgrammInfo();
            });
        }

        public virtual Task DoAktualisierungDirect (bool bResetAll, bool bIgnoreMeteredOderAusgeschaltet)
        {
            // Without an updater this returns a completed task, so awaiting callers continue
            // immediately.
            if (m_AktualisierungDirect == null)
                return Task.FromResult(true);

            return m_AktualisierungDirect.Starten(this, bResetAll, bIgnoreMeteredOderAusgeschaltet);
        }

        protected virtual void AddAktualisierenMenu()
        {
           // bImmediate true closes the menu without a fade before the updater dialog is shown.
           if (m_AktualisierungDirect != null && m_AktualisierungDirect.KannAktualisieren())
           {
               AddMenuButton("Aktualisieren", () =>
               {
                    ShowDialog(new CDialogAktualisiereJetztDirekt(this, m_AktualisierungDirect));
               }, true);
           }
        }

        protected virtual void AddMenueEintraege_Ende()
        {
        }

        /// <summary>
        /// The call order fixes the order of the entries: update, page entries, info, trace,
        /// closing entries; PostAddMenuItems runs after all items are added.
        /// </summary>
        protected virtual void AddMenuButtons()
        {
            AddAktualisierenMenu();

            AddMenueEintraege();

            AddProgrammInfoMenu();

            AddTraceMenu();

            AddMenueEintraege_Ende();

            m_Menu.PostAddMenuItems();
        }

        //Wird überschrieben im Filter wo es Interrogationen gibt die auf komplett laden warten Sozusagen Hintergrundtasks
        protected virtual int GetCountNotSync()
        {
            return 0;
        }

        protected virtual void OnShowNotSync()
        {
            // Example: 1 produces "1 Element noch nicht synchronisiert", 3 produces "3 Elemente
            // noch nicht synchronisiert"; with 0 nothing is shown. The alert is not awaited.
            int CountNotSync = GetCountNotSync();
            if (CountNotSync == 0)
                return;

            string strElemente = CountNotSync == 1 ? "Element" : "Elemente";
            string Meldung = string.Format("{0} {1} noch nicht synchronisiert", CountNotSync, strElemente);

            DisplayAlert("Achtung", Meldung, "OK");
        }

        //Wird überschrieben im Filter wo es Interrogationen gibt die auf komplett laden warten Sozusagen Hintergrundtasks
        protected virtual void AddShortcutMenueEintraege()
        {
            // The warning button is added on every rebuild and then shown only while
            // GetCountNotSync is above zero.
            m_ToolbarUnten.AddShortcutImageButton(ref m_BtnWarnung, "warnung_weiss.png", OnShowNotSync);
            UpdateBtnWarnung();
        }

        /// <summary>
        /// Can be called whenever the unsynchronised count changes, so the button follows it
        /// without a full rebuild.
        /// </summary>
        protected void UpdateBtnWarnung()
        {
            if (m_BtnWarnung != null)
            {
                m_BtnWarnung.IsVisible = GetCountNotSync() > 0;
            }
        }

        public virtual bool ZeigeEnergieSparenIcon()
        {
            return false;
        }

        public virtual string ZeigeNotificationAusgeschaltetIcon()
        {
            return null;
        }

        public virtual string GetMessageTextBatteryOptimization()
        {
            //Android Message für Schalfsparmodus
            return null;
        }

        /// <summary>
        /// A fresh menu is created on every open, so the entries are not duplicated; every
        /// AddMenuButton call during AddMenuButtons targets this instance.
        /// </summary>
        public void MenuButton_Clicked()
        {
            m_Menu = new CDialogMenuCtrl("Menü");

            AddMenuButtons();

            ShowDialog(m_Menu);
        }

        /// <summary>
        /// Fire-and-forget wrapper, so callers continue before the dialog is shown.
        /// </summary>
        public async void ShowDialog(CDialogBaseCtrl dlg)
        {
            await m_DialogVerwaltung.ShowDialog(dlg);
        }

        // Darf ich die Seite beenden? Ev. nachfragen dann true
        protected virtual async Task<bool> CanClosePage()
        {
            // Iterates over a copy, so a handler can add or remove handlers while awaited. An
            // empty list means the page may close.
            List<T_CanClosePageHandler> Copy = new List<T_CanClosePageHandler>();
            Copy.AddRange(CanClosePageHandler);
            foreach (var item in Copy)
            {
                if (!await item())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Success is recorded in m_bDocumentLockObjectLockAquired only after TryAquireLock
        /// succeeds; on failure the lock's message is returned as the error.
        /// </summary>
        CSuccessResult AquireLock()
        {
            string AcquireResult;

            if (CDocumentLock.Current.TryAquireLock(m_strDocumentLockObject, out AcquireResult) == false)
            {
                return CSuccessResult.Fehler(AcquireResult);
            }

            m_bDocumentLockObjectLockAquired = true;

            return CSuccessResult.OK(null);
        }
        /// <summary>
        /// Called by StartNewPage on the page about to be pushed; subclasses can add conditions but
        /// should keep the lock acquisition.
        /// </summary>
        public virtual Task<CSuccessResult> CanOpenPage()
        {
            return Task.FromResult(AquireLock());
        }

        void ReleaseLock()
        {
            // Only a lock this page holds is released, so repeated calls are harmless.
            if (m_bDocumentLockObjectLockAquired == true)
            {
                m_bDocumentLockObjectLockAquired = false;
                CDocumentLock.Current.ReleaseLock(m_strDocumentLockObject);
            }
        }

        /// <summary>
        /// Runs after this page left the navigation stack: from CloseNow, OnStopApplicationNow and
        /// PopToRootUndSperrenFreigeben.
        /// </summary>
        protected virtual void OnPostPoppedFromNavigation()
        {
            ReleaseLock();
        }

        public virtual async Task StartNewPage(PageBaseWithProgress NewPage)
        {
            // The new page is pushed without animation only when it could open, for example when
            // it obtained its document lock; otherwise the reason is shown and nothing is pushed.
            var Reason = await NewPage.CanOpenPage();

            if (CSuccessResult.Success(Reason))
            {
                await Navigation.PushAsync(NewPage, false);
            }
            else
            {
                await DisplayAlert("Information", CSuccessResult.GetFehlermeldung(Reason), "OK");
            }
        }

        public virtual string GetCanTerminatedPageSafelyMsgHint()
        {
            // By default the class name of the page identifies it in termination messages.
            return this.GetType().Name;
        }

        public virtual bool CanTerminatedPageSafely(out string Meldung)
        {
            // Meldung comes from the first handler that refuses; with no handlers, or when all
            // agree, it is empty and the result is true.
            foreach (var Handler in CanTerminatedPageSafelyHandler)
            {
                if (!Handler(out Meldung))
                {
                    return false;
                }
            }

            Meldung = "";

            return true;
        }

        public virtual void OnStopApplicationNow( )
        {
            // Open dialogs are dropped first, then the handlers run, then the post-pop step
            // releases the lock.
            m_DialogVerwaltung.ClearDialogStack();
            foreach (var Handler in OnStopApplicationNowHandler)
            {
                Handler();
            }

            OnPostPoppedFromNavigation();
        }

        /// <summary>
        /// Ursache: Wenn der Dispatcher selbst das Problem hat (das System noch busy, Activity evtl. gerade wieder restored) 
        /// und die Seite nicht authomatisch popped werden kann. Bei Animation= true tritt dieses Problem häufiger auf. 
        /// Dem Dispatcher wird bei einem MessageQueue Problem mehrfach Versucht
        /// </summary>
        public async Task<(Page, bool)> PopAsync(bool bAnimated = false)
        {
            Page Popped = null;

            try
            {
                // First attempt without animation.
                Popped = await Navigation.PopAsync(false);
                return (Popped, true);
            }
            catch (Exception)
            {
                try
                {
                    // One retry after 250 ms, giving the dispatcher time to recover.
                    await Task.Delay(TimeSpan.FromMilliseconds(250));

                    Popped = await Navigation.PopAsync(false);

                    return (Popped, true);
                }
                catch (Exception)
                {
                    // After two failures the page content is replaced by a back arrow that calls
                    // CloseNow again and a message, and (null, false) tells the caller nothing was
                    // popped.
                    Dispatcher.Dispatch(() =>
                    {
                        Content = new HorizontalStackLayout
                        {
                           new CShortcutImage ("links.png", () => CloseNow()),
                           new CLabel("Schließen der Seite fehlgeschlagen.\nBitte erneut versuchen.")
                           {
                               VerticalOptions = LayoutOptions.Center
                           }
                        };
                    });

                    return (null, false);
                }
            }
        }


        protected virtual async Task CloseNow()
        {
            // A failed pop ends here, so neither the post-pop step nor CloseNowCompletedHandler
            // runs.
            var (Popped, Ok) = await PopAsync();

            if (Ok == false)
                return;

            PageBaseWithProgress Current = null;

            if (Popped is PageBaseWithProgress)
            {
                Current = Popped as PageBaseWithProgress;
            }

            // Asserts that the popped page is this page.
            if (Current == null || Current != this)
            {
                CObject.ASSERT(false);
            }
            // The post-pop step runs on the page that was actually popped, which releases its
            // lock.
            if (Current != null)
            {
                Current.OnPostPoppedFromNavigation();
            }

            CloseNowCompletedHandler?.Invoke(this, null);
        }

        /// <summary>
        /// Set only after CanClosePage agreed, so repeated back presses during closing are ignored,
        /// while a refused close can be tried again.
        /// </summary>
        bool bOnPageSchliessenCalled = false;

        public virtual async Task OnPageSchliessen()
        {
            if (bOnPageSchliessenCalled)
                return;

            if (await CanClosePage())
            {
                bOnPageSchliessenCalled = true;

                await CloseNow();
            }
        }

        public delegate void T_MenuAction();

        /// <summary>
        /// Adds to the menu currently in m_Menu, so it belongs inside AddMenuButtons or another
        /// menu-building hook.
        /// </summary>
        public ObbeNex.Base.LabelButton AddMenuButton(string Text, T_MenuAction MenuAction, bool bImmediate = false)
        {
            return AddMenuButton(m_Menu, Text, MenuAction, bImmediate);
        }

        public ObbeNex.Base.LabelButton AddMenuButton(CDialogMenuCtrl Menu, string Text, T_MenuAction MenuAction, bool bImmediate = false)
        {
            // A tap first closes the dialog and then runs the action.
            var Btn = CreateMenuButton(Text, () =>
            {
                OnMenuButtonClicked(MenuAction, bImmediate);
            });

            Menu.Add(Btn);

            return Btn;
        }

        /// <summary>
        /// Row of a tick image and a label; the tick image is only given when checked. Image and
        /// row share one command, so tapping either runs the action.
        /// </summary>
        protected void AddMenuButtonCheck(string Text, T_MenuAction MenuAction, bool bChecked)
        {
            var LblText = CCommon.CreateTextLabel(Text);
            LblText.VerticalOptions = LayoutOptions.Center;
            LblText.TextColor = MFColors.m_MFBlau;
            LblText.BackgroundColor = Colors.Transparent;

            CStackLayout StackWithText = new CStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Colors.Transparent
            };

            var Cmd = new Command(() =>
            {
                OnMenuButtonClicked(MenuAction);
            });

            var Img = CCommon.CreateShortcutImage(bChecked ? "Ok_blue.png" : "", Cmd);
            Img.BackgroundColor = Colors.Transparent;
            Img.HeightRequest = CCommon.DefaultListViewIconSize;
            Img.WidthRequest = CCommon.DefaultListViewIconSize;

            StackWithText.Add(Img);
            StackWithText.Add(LblText);

            StackWithText.GetMainView().GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = Cmd
            });

            // Wrapping row that centres the checkable entry in the menu.
            CStackLayout hl = new CStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Colors.Transparent
            };

            hl.Add(StackWithText.GetMainView());

            m_Menu.Add(hl.GetMainView());
        }

        /// <summary>
        /// The dialog is closed before the action runs, so the action can open another dialog or
        /// page.
        /// </summary>
        protected async void OnMenuButtonClicked(T_MenuAction MenuAction, bool bImmediate = false)
        {
            await m_DialogVerwaltung.CloseDialog(bImmediate);

            MenuAction?.Invoke();
        }

        protected virtual void AddMenueEintraege()
        {
        }

        /// <summary>
        /// Static, so it can build menu-style buttons for menus other than m_Menu.
        /// </summary>
        public static ObbeNex.Base.LabelButton CreateMenuButton(string Text, System.Action cmd)
        {
            LabelButton LblBtn = CCommon.CreateTextLabelButton(Text, cmd);
            LblBtn.TextColor = MFColors.m_MFBlau;
            LblBtn.BackgroundColor = Colors.Transparent;
            LblBtn.VerticalOptions = LayoutOptions.Start;
            LblBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
            LblBtn.HorizontalTextAlignment = TextAlignment.Center;
            return LblBtn;
        }


        protected CLabel AddMenuLabel(string Text)
        {
            var lbl = CCommon.CreateLabel(Text);
            m_Menu.Add(lbl);

            return lbl;
        }

        protected void AddMenuSeparator()
        {
            // A label holding one space acts as a blank line.
            AddMenuLabel(" ");
        }

        protected virtual void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
        }

        protected virtual bool BehandleOrientationChange()
        {
            return false;
        }

        /// <summary>
        /// Reads the cached orientation rather than the current size.
        /// </summary>
        protected bool IstHorizontaleAusrichtung() //Ohne Navigation funktioniert Breite und Hoehe nicht -> also muss ShowPage die Ausrichtung immer setzen
        {
            return (LastOrientation == T_Orientation.ORIENTATION_HORIZ);
        }

        protected virtual CDatenstandInfo GetDatenstandInfo()
        {
            return null;
        }

        public virtual string GetDatenstandTime()
        {
            // Returns null unless a status exists and its last successful try is valid; UpdateUI
            // then hides the label.
            var DatenstandInfo = GetDatenstandInfo();
            if (DatenstandInfo != null)
            {
                if (DatenstandInfo.IsValid_LastSuccessfulTry())
                {
                    return DatenstandInfo.GetLastSuccessfulTryContent();
                }
            }

            return null;
        }

        protected virtual void UpdateUI()
        {
            // The data area is emptied and refilled through AddContent on every call.
            m_MainParentCtrl.Clear();

            bool bIsHoriz = IstHorizontaleAusrichtung();

            AddContent(bIsHoriz, m_MainParentCtrl);

            UpdateTitle();

            m_BtnClosePage.IsVisible = m_bHasShortcutPageSchliessen;

            UpdateLayout();

            string Datenstand = GetDatenstandTime();

            m_LblDatenstand.IsVisible = Datenstand != null;

            if (m_LblDatenstand.IsVisible)
            {
                string DS = "Stand: " + Datenstand;

                // The text is only assigned when it changed.
                if (m_LblDatenstand.Text != DS)
                {
                    m_LblDatenstand.Text = DS;
                }
            }
        }

        public void UpdateTitle()
        {
            m_ToolbarOben.UpdateTitle();
        }

        protected virtual async Task Reload()
        {
            // The progress view is shown first so LadeDaten_CanBlock can report through
            // SetProgress.
            ShowProgress();

            // LadeDaten_CanBlock runs on a thread pool thread; AfterLoadData_UITask runs after it
            // back on the calling thread.
            await Task.Run(() =>
            {
                this.LadeDaten_CanBlock();
            });

            AfterLoadData_UITask();

            // Example: 800 by 600 gives horizontal; equal width and height give vertical.
            LastOrientation = (Width > Height) ? T_Orientation.ORIENTATION_HORIZ : T_Orientation.ORIENTATION_VERT;

            UpdateUI();

            ShowDataImmediate();
        }

        protected virtual Task OnAfterAppearing()
        {
            return Task.FromResult(0);
        }

        public virtual void OnSleep()
        {
            // The lock is released during sleep; OnResume tries to get it again.
            ReleaseLock();
        }

        public virtual void OnResume()
        {
            //Was ist wenn während der Suspend State jemand anders den Lock aufgemacht hat
            //Dann wäre das reaktivieren wenn nichts offen ist fatal. Wir stellen auf die Startseite zurück. Bis ich einen Schritt weiß. 

            //Falls die Seite überhaupt einen Lock haben wollte
            if (m_bDocumentLockObjectLockAquired == false && String.IsNullOrEmpty(m_strDocumentLockObject) == false)
            {
                // The lock is taken again only if it is not held and a key is set; if another
                // holder has it now, a toast is shown and the stack is popped to the root,
                // releasing the locks of the popped pages.
                var Reason = AquireLock();
                if (CSuccessResult.Success(Reason) == false)
                {
                    //Und jetzt gesperrt ist
                    CNotificator.DoShowToast("Seite kann nicht reaktiviert werden da mittlerweile blockiert.", ToastNotificatorDuration.Short);
                    PopToRootUndSperrenFreigeben();

                    return;
                }
            }
        }

        /// <summary>
        /// Pops to the root page; each popped page runs its post-pop step, so its document lock
        /// is released.
        /// </summary>
        async Task PopToRootUndSperrenFreigeben()
        {
            // The stack is copied before popping because PopToRootAsync shrinks it; index 0 is the
            // root that stays, so the loop starts at 1.
            var PoppedPages = new List<Page>(Navigation.NavigationStack);
            await Navigation.PopToRootAsync();
            for (int i = 1; i < PoppedPages.Count; i++)
            {
                if (PoppedPages[i] is PageBaseWithProgress PoppedPage)
                {
                    PoppedPage.OnPostPoppedFromNavigation();
                }
            }
        }

        protected virtual bool ShowMultiUserLogin()
        {
            return false;
        }

        /// <summary>
        /// First non-null page of the navigation stack, or null when the stack has none.
        /// </summary>
        public Page m_RootPage
        {
            get
            {
                for (int i = 0; i < Navigation.NavigationStack.Count; i++)
                {
                    Page page = Navigation.NavigationStack[i];
                    if (page != null)
                    {
                        return page;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// True tells OnAppearing to stop. Without a pending password change nothing happens.
        /// </summary>
        protected virtual async Task<bool> BehandleMultiUserLogin()
        {
            if (CMultiUserOptions.NeedEnterNewPassword() == false)
            {
                return false;
            }

            // continue de activiy is init behind popup and will destroyed. (only startet from activitys main page (data page))
            if (Navigation.NavigationStack.Count > 1)
            {
                // When the pop leaves a different page as root, that page takes over and this one
                // stops; otherwise ShowMultiUserLogin decides.
                await PopToRootUndSperrenFreigeben();
                if (Navigation.NavigationStack.Count == 1 && m_RootPage != this)
                {
                    return true;
                }
            }
            return ShowMultiUserLogin();
        }

        /// <summary>
        /// Set by callers to run once after the next completed OnAppearing.
        /// </summary>
        public T_CallOnAppearingFct m_CallOnceOnAppearingFct = null;

        protected void DoCallOnceOnAppearingFct()
        {
            if (m_CallOnceOnAppearingFct != null)
            {
                // The field is cleared before dispatching, so the function runs only once even if
                // the page appears again before the delay ends.
                T_CallOnAppearingFct CurCallOnceOnAppearingFct = m_CallOnceOnAppearingFct;
                m_CallOnceOnAppearingFct = null;
                // Runs 250 ms after appearing has finished.
                Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(250), () =>
                {
                    CurCallOnceOnAppearingFct?.Invoke();
                });
            }
        }

        protected virtual void SetToCurrentBkColor()
        {
            // Every container gets the window background of the current design, applied after
            // InitCurrentDesign on each appearance.
            m_VisibleOnOf.BackgroundColor = MFColors.m_ColorWindowBackground;
            m_DialogVerwaltung.GetMainView().BackgroundColor = MFColors.m_ColorWindowBackground;
            m_CtrlProgressContainer.GetMainView().BackgroundColor = MFColors.m_ColorWindowBackground;
            m_MainParentCtrl.BackgroundColor = MFColors.m_ColorWindowBackground;
            m_MainPageContainer.BackgroundColor = MFColors.m_ColorWindowBackground;
        }

        protected override async void OnAppearing()
        {
            // The page hides the Shell tab bar and nav bar and shows its own toolbars.
            Shell.SetTabBarIsVisible(this, false);
            Shell.SetNavBarIsVisible(this, false);

            COSDesignHelper.InitCurrentDesign();
            SetToCurrentBkColor();

            base.OnAppearing();

            // When the login handling takes over, Reload and the once-on-appearing function are
            // skipped.
            if (await BehandleMultiUserLogin())
            {
                return;
            }

            await Reload();

            await OnAfterAppearing();

            // Set only after loading, so orientation changes during loading are not handled in
            // OnSizeAllocated.
            bOnAppearingCalled = true;

            DoCallOnceOnAppearingFct();

            return;
        }

        /// <summary>
        /// True between a completed OnAppearing and the next OnDisappearing; gates orientation
        /// handling.
        /// </summary>
        protected bool bOnAppearingCalled = false;

        protected override void OnDisappearing()
        {
            // Open dialogs are dropped when the page disappears, so returning to it starts without
            // them.
            m_DialogVerwaltung.ClearDialogStack();

            bOnAppearingCalled = false;
            base.OnDisappearing();
        }

        protected virtual void OnBehandleOrientationChange()
        {
            UpdateUI();
        }

        public double SizeAllocated_Width = 0;
        public double SizeAllocated_Height = 0;

        protected override void OnSizeAllocated(double width, double height)
        {
            // The raw size is stored before the orientation check, whatever the page state.
            SizeAllocated_Width = width;
            SizeAllocated_Height = height;

            base.OnSizeAllocated(width, height);

            if (bOnAppearingCalled)
            {
                // Only a change between horizontal and vertical triggers handling, and only when
                // BehandleOrientationChange returns true, in which case UpdateUI rebuilds the
                // content.
                T_Orientation CurOrient = (width > height) ? T_Orientation.ORIENTATION_HORIZ : T_Orientation.ORIENTATION_VERT;
                if (CurOrient != LastOrientation)
                {
                    LastOrientation = CurOrient;

                    if (BehandleOrientationChange() == true)
                    {
                        OnBehandleOrientationChange();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a background thread in Reload; it must not touch views.
        /// </summary>
        protected virtual void LadeDaten_CanBlock()
        {
        }

        /// <summary>
        /// Runs on the calling thread after loading, before UpdateUI.
        /// </summary>
        protected virtual void AfterLoadData_UITask()
        {
        }

        /// <summary>
        /// Does nothing here; called after content changes so subclasses can adjust layout.
        /// </summary>
        public override void UpdateLayout()
        {
        }

        public async void ShowProgrammInfo()
        {
            await StartNewPage(new PageProgrammInformation(this));
        }

        private async void ShowTrace()
        {
            await StartNewPage(new PageShowTrace(CTraceFile.Current));
        }

        public virtual CLabel GetUeberschriftLabel()
        {
            return m_ToolbarOben.GetUeberschriftLabel();
        }

        public Task ToDo(string Zusatz = "")
        {
            return DisplayAlert("Information", "ToDo " + Zusatz, "OK");
        }

        public void AddShortcutImageButton(ref CShortcutImage Btn, string ImgRes, Action cmd)
        {
            m_ToolbarUnten.AddShortcutImageButton(ref Btn, ImgRes, cmd);
        }

        public ObbeNex.Base.LabelButton AddShortcutTextButton(string Text, Action cmd)
        {
            return m_ToolbarUnten.AddShortcutTextButton(Text, cmd);
        }

        public CShortcutImage AddShortcutImageButton(string ImgRes, Action cmd)
        {
            return m_ToolbarUnten.AddShortcutImageButton(ImgRes, cmd);
        }

        public void AddShortcutImageButton(ref CShortcutImage Btn, ImageSource ImgSrc, Action cmd)
        {
            m_ToolbarUnten.AddShortcutImageButton(ref Btn, ImgSrc, cmd);
        }

        public CShortcutImage AddShortcutImageButton(ImageSource ImgRes, Action cmd)
        {
            return m_ToolbarUnten.AddShortcutImageButton(ImgRes, cmd);
        }

        public void CloseDialog(bool bImmediate = false)
        {
            m_DialogVerwaltung.CloseDialog(bImmediate);
        }

        protected void AddAndCreateIfNotExistShortcut(ref CShortcutImage current, string _ImgRes, Action cmd)
        {
            // The instance is created once and kept in the caller's field, so every rebuild of the
            // bottom toolbar adds the same button again.
            if (current == null)
            {
                current = m_ToolbarUnten.CreateShortcutImageButton(_ImgRes, cmd);
            }
            m_ToolbarUnten.AddShortcut(current);
        }

        protected void AddAndCreateIfNotExistShortcut(ref LabelButton current, string _Text, Action cmd)
        {
            if (current == null)
            {
                current = m_ToolbarUnten.CreateShortcutTextButton(_Text, cmd);
            }
            m_ToolbarUnten.AddShortcut(current);
        }

        public virtual void SetProgressIndeterminate(string MsgText)
        {
            if (m_CtrlProgressContainer == null)
                return;

            // Progress is accepted only while the progress container is visible, after
            // ShowProgress; otherwise it asserts and ignores the call.
            if (!m_CtrlProgressContainer.IsVisible)
            {
                CObject.ASSERT(false);
                return;
            }

            m_CtrlProgressContainer.SetProgressIndeterminate(MsgText);
        }

        public virtual void SetProgress(double Current, double Count, string strProgressText)
        {
            if (m_CtrlProgressContainer == null)
                return;

            // Same visibility rule as SetProgressIndeterminate; the values are passed on
            // unchanged.
            if (!m_CtrlProgressContainer.IsVisible)
            {
                CObject.ASSERT(false);
                return;
            }

            m_CtrlProgressContainer.SetProgress(Current, Count, strProgressText);
        }

        public ImageSource GetGlobalImage(string strImg)
        {
            // Resolves the image through the shared GetImageSourceFromName instance.
            return GetImageSourceFromName.Current.GetImageSource(strImg);
        }

    }
}
