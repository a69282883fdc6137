/*
 * Page that shows a month calendar beside or above the list of planner rows for the selected days.
 * Controls are built once on the first UI update. Each calendar update triggers a list rebuild
 * that runs the document's list builder on a worker thread while a progress view fills the list
 * area, and a rebuild requested meanwhile is run as one more pass. Tapping a row runs its Execute,
 * and on an orientation change a fresh view takes over the current selection.
 */
using PelbeRen.Base;
using PelbeRen.BstPlaner.Base;
using PelbeRen.BstPlaner.Datenaktualisierung;
using PelbeRen.Datenaktualisierung;
using PelbeRen.Termine.Base;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace PelbeRen.BstPlaner.DocView
{
    public class CBstPlanerView : CView
    {
        public CBstPlanerDoc m_BstPlanerDoc;

        /// <summary>
        /// Filled by the document during a rebuild and bound as the list's ItemsSource only
        /// afterwards.
        /// </summary>
        private List<CBstPlanerListEntryBase> m_BstPlanerDataListe = new();
        /// <summary>
        /// Optional start request, handled once after the first layout and then dropped.
        /// </summary>
        private IBstPlanerWidgetStartApplicationWithData m_StartData;

        protected CBstPlanerMonthGridCtrl m_MonthGridCtrl;

        private CFrame m_ListParent;
        protected MFListView<CBstPlanerListEntryBase> m_ListCtrl;

        protected CProgressControl m_CtrlProgressContainer;

        /// <summary>
        /// Calendar selection handed over from the previous view on an orientation change; it is
        /// applied once in UpdateUI and then cleared.
        /// </summary>
        private CDoSelDateData m_DoSelDateData;

        /// <summary>
        /// Together with the next flag, this keeps one rebuild running at a time: a request during
        /// a rebuild only sets m_bListeErneutAktualisieren, which makes the running rebuild loop
        /// again.
        /// </summary>
        private bool m_bListeWirdAktualisiert;
        private bool m_bListeErneutAktualisieren;

        public CBstPlanerView(CBstPlanerDoc _Doc, IBstPlanerWidgetStartApplicationWithData _StartData = null) : base(_Doc)
        {
            m_BstPlanerDoc = _Doc;
            m_StartData = _StartData;
            m_AktualisierungDirect = new CAktualisierungDirect_BstPlaner();
        }
        private void CreateCtrls_MonthGridCtrl()
        {
            T_Datum Datum1 = new T_Datum();
            Datum1.SetCurrent();

            // Created only once, starting at the current date; its update event drives every list
            // rebuild.
            if (m_MonthGridCtrl == null)
            {
                m_MonthGridCtrl = new CBstPlanerMonthGridCtrl(this, Datum1);
                m_MonthGridCtrl.m_OnUpdateMonthGridCtrl += OnUpdateMonthGridCtrl;
            }
        }

        private void OnUpdateMonthGridCtrl()
        {
            AktualisiereListe();
        }
        private void CreateCtrls_ListCtrl()
        {
            // A non-null m_ListParent means the list controls already exist, so they are built
            // only once.
            if (m_ListParent != null)
                return;

            m_ListCtrl = new MFListView<CBstPlanerListEntryBase>()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = () => CSimpleListEntry.CreateDataTemplate()
            };
            m_ListCtrl.ItemTapped += OnItemTapped;
            m_CtrlProgressContainer = new CProgressControl(true);

            m_ListParent = new CFrame()
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Colors.Transparent
            };

            // The list area shows the progress view until the first rebuild finishes.
            ShowListProgress();
        }
        /// <summary>
        /// Items that are not planner rows fall through the as-cast and are ignored.
        /// </summary>
        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            (e.Item as CBstPlanerListEntryBase)?.Execute(this);
        }

        private void ShowListProgress()
        {
            m_ListParent.Content = m_CtrlProgressContainer.GetMainView();
        }

        private void ShowListData()
        {
            m_ListParent.Content = m_ListCtrl;
        }

        private void CreateCtrls()
        {
            CreateCtrls_MonthGridCtrl();
            CreateCtrls_ListCtrl();
        }


        protected override void UpdateUI()
        {
            CreateCtrls();

            // The calendar's touch effect is removed while the base rebuilds the UI and added back
            // afterwards.
            m_MonthGridCtrl.RemoveTouchEffekt();
            base.UpdateUI();
            m_MonthGridCtrl.AddTouchEffekt();

            if (m_DoSelDateData != null)
            {
                m_MonthGridCtrl.UpdateSelectionFrom(m_DoSelDateData);
                m_DoSelDateData = null;
            }
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            CGrid Grid = new CGrid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Horizontal layout puts calendar and list in two equal columns; otherwise they go in
            // two equal rows with the calendar on top.
            if (bIsHoriz)
            {
                Grid.AddColumnDefinition(GridLength.Star);
                Grid.AddColumnDefinition(GridLength.Star);
                Grid.AddRowDefinition(GridLength.Star);

                Grid.Add(m_MonthGridCtrl, 0, 0);
                Grid.Add(m_ListParent, 1, 0);
            }
            else
            {
                Grid.AddColumnDefinition(GridLength.Star);
                Grid.AddRowDefinition(GridLength.Star);
                Grid.AddRowDefinition(GridLength.Star);

                Grid.Add(m_MonthGridCtrl, 0, 0);
                Grid.Add(m_ListParent, 0, 1);
            }

            Parent.Add(Grid);

            AktualisiereListe();

            // AktualisiereListe is not awaited, so the start request may run while the rebuild is
            // still going. The field is nulled so a later relayout does not repeat it.
            m_StartData?.BehandleBstPlanerStart(this);
            m_StartData = null;
        }


        /// <summary>
        /// For example, if the calendar changes twice during a build, both calls only set the rerun
        /// flag, the loop runs BuildListData once more, and the control is rebound a single time.
        /// </summary>
        private async void AktualisiereListe()
        {
            if (m_bListeWirdAktualisiert)
            {
                m_bListeErneutAktualisieren = true;
                return;
            }
            m_bListeWirdAktualisiert = true;
            try
            {
                // Detached so the control is not bound to the list while the worker thread refills
                // it.
                m_ListCtrl.ItemsSource = null;
                ShowListProgress();

                do
                {
                    m_bListeErneutAktualisieren = false;
                    await BuildListData();
                } while (m_bListeErneutAktualisieren);

                m_ListCtrl.ItemsSource = m_BstPlanerDataListe;
                ShowListData();
            }
            finally
            {
                // Reset in finally, so a failed build does not block every later rebuild.
                m_bListeWirdAktualisiert = false;
            }
        }


        /// <summary>
        /// RefData must start with eight digits: characters 0–3 give the year, 4–5 the month and
        /// 6–7 the day. A shorter, non-numeric or invalid value does nothing. Otherwise the first
        /// row whose GetItemRefData equals the whole RefData is executed as if tapped.
        /// </summary>
        public async void GoTo(string RefData)
        {
            T_Datum Datum = new T_Datum();
            bool bFound = false;
            if (RefData != null)
            {
                if (RefData.Length >= 8)
                {
                    bFound = true;
                    bFound = bFound && int.TryParse(RefData.Substring(0, 4), out Datum.Jahr);
                    bFound = bFound && int.TryParse(RefData.Substring(4, 2), out Datum.Monat);
                    bFound = bFound && int.TryParse(RefData.Substring(6, 2), out Datum.Tag);
                    bFound = bFound && Datum.IsValid();
                }
            }
            if (bFound)
            {
                await GoTo(Datum);
                // The list is rebuilt for the new day; it is searched once that rebuild has finished.
                while (m_bListeWirdAktualisiert)
                    await Task.Delay(50);
                foreach (CSimpleListEntry Entry in m_BstPlanerDataListe)
                {
                    if (Entry is CBstPlanerListEntry)
                    {
                        CBstPlanerListEntry BstPlanerEntry = Entry as CBstPlanerListEntry;
                        if (BstPlanerEntry.m_Data.GetItemRefData().Equals(RefData))
                        {
                            BstPlanerEntry.Execute(this);
                            break;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Moves the calendar selection, then returns the base ShowData task.
        /// </summary>
        public Task GoTo(T_Datum Datum)
        {
            m_MonthGridCtrl.GoTo(Datum);
            return ShowData();
        }

        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            AddShortcutImageButton("Heute.png",OnHeute);
        }

        public void OnHeute()
        {
            T_Datum Datum = T_Datum.Now;

            // The returned task is not awaited.
            GoTo(Datum);
        }

        /// <summary>
        /// Start and end of the calendar selection bound the date range the list is built for.
        /// </summary>
        public T_Datum m_SelectionStart
        {
            get { return m_MonthGridCtrl.m_SelectionStart; }
        }

        public T_Datum m_SelectionEnde
        {
            get { return m_MonthGridCtrl.m_SelectionEnde; }
        }
        public T_Datum m_CurrentDatum
        {
            get { return m_MonthGridCtrl.m_CurrentDatum; }
        }

#region PlanBelegungenLesen
        /// <summary>
        /// Runs the document's list builder on a thread pool thread over the current selection,
        /// filling m_BstPlanerDataListe.
        /// </summary>
        async private Task BuildListData()
        {
            await Task.Run(async () =>
            {
                await m_BstPlanerDoc.BuildBstPlanerDataListe(this, m_BstPlanerDataListe, m_SelectionStart, m_SelectionEnde, true);
            });
        }
#endregion PlanBelegungenLesen

        protected override Task<CSuccessResult> ReopenCurrentDocument()
        {
            // The cache is cleared before the calendar update, so a rebuild started through the
            // calendar's update event does not read the old cached contents.
            m_BstPlanerDoc.ClearCache();
            m_MonthGridCtrl.UpdateMonthGridCtrl();

            return Task.FromResult(CSuccessResult.OK());
        }
        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropBstPlaner;
        }

        protected override bool BehandleOrientationChange()
        {
            return true;
        }

        protected async override void OnBehandleOrientationChange()
        {
            // The new view receives the calendar selection and applies it in its own UpdateUI.
            CBstPlanerView BstPlanerView = m_BstPlanerDoc.CreateBstPlanerView();
            BstPlanerView.m_DoSelDateData = m_MonthGridCtrl.GetDataForDoSelDate();

            await StartNewPage(BstPlanerView);
            /// Wenn nicht weit genug gescrolled oder konturlos geschaltet, dann kommt keine neue Seite und Navigation müsste zurückgehtalten werden
            /// Das soll aber nicht sein, weil sonst der neue Status nie wieder angezeigt wird
            Navigation.RemovePage(this);
        }

        protected override void LadeDaten_CanBlock()
        {
            // Blocks the caller until the document's cache has been ensured from the current
            // month, with the arguments 2 and true passed as they stand.
            Task.WhenAll(new List<Task>()
            {
                Task.Run(() =>
                {
                    DateTime Now = DateTime.Now;
                    m_BstPlanerDoc.EnsureCache
                        (
                            new CMonatJahr(Now.Year, Now.Month),
                            2,
                            true
                        ).Wait();
                })
            }).Wait();
        }

        public override string GetPageSubTitle()
        {
            return "Baustellenplaner";
        }
    }
}
