/*
 * Implements the absences page: a month grid for choosing dates and a list of the absences in the
 * chosen range, placed side by side or stacked depending on orientation. Grid selection changes,
 * the me/all filter buttons and adding the content all lead to AktualisiereListe. That method
 * rebuilds the list on a worker thread through the document's BuildAbwesenheitenDataListe.
 * ReopenCurrentDocument clears the document's month cache. An orientation change replaces the page
 * with a new view that takes over the grid selection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Abwesenheiten.Base;
using PelbeRen.Base;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui.Controls;
using PelbeRen.Termine.Base;

namespace PelbeRen.Abwesenheiten.DocView;

public class CAbwesenheitenView : CView
{
    public CAbwesenheitenDoc m_AbwesenheitenDoc;
    protected List<CAbwesenheitenListEntryBase> m_AbwesenheitenDataListe =
        [];

    private CDoSelDateData m_DoSelDateData;
    protected MFListViewMitSuche<CAbwesenheitenListEntryBase> m_ListCtrl;
    protected CAbwesenheitenMonthGridCtrl m_MonthGridCtrl;
    private CShortcutImage m_BtnAlleFilter;
    private CShortcutImage m_BtnIchFilter;
    private bool m_bListeWirdAktualisiert;
    private bool m_bListeErneutAktualisieren;

    public CAbwesenheitenView(CAbwesenheitenDoc _Doc) : base(_Doc)
    {
        m_AbwesenheitenDoc = _Doc;
        // Direct data updates started from this page use the absences updates.
        m_AktualisierungDirect =
            new PelbeRen.Abwesenheiten.Datenaktualisierung.CAktualisierungDirect_Abwesenheiten();
    }


    private void CreateCtrls_MonthGridCtrl()
    {
        T_Datum JetztDatum = new();
        JetztDatum.SetCurrent();
        if (m_MonthGridCtrl == null)
        {
            m_MonthGridCtrl = new CAbwesenheitenMonthGridCtrl(this, JetztDatum);
            m_MonthGridCtrl.m_OnUpdateMonthGridCtrl += OnUpdateMonthGridCtrl;
        }
    }

    private void OnUpdateMonthGridCtrl()
    {
        AktualisiereListe();
    }

    private void CreateCtrls_ListCtrl()
    {
        if (m_ListCtrl != null)
            return;
        m_ListCtrl = new MFListViewMitSuche<CAbwesenheitenListEntryBase>
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        m_ListCtrl.ItemTemplate = () =>
            CSimpleListEntry.CreateDataTemplate(LineBreakMode.NoWrap, null, null);
        m_ListCtrl.ItemTapped += OnItemTapped;
        m_ListCtrl.m_bBenoetigeSuchenContainer = false;
        // The list starts in progress mode until the first build has finished.
        ShowListProgress();
    }

    private void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
        if (e.Item is CAbwesenheitenListEntryBase E)
            E.Execute(this);
        return;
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



    protected override void UpdateUI()
    {
        CreateCtrls();
        m_MonthGridCtrl.RemoveTouchEffekt();
        base.UpdateUI();
        m_MonthGridCtrl.AddTouchEffekt();
        // Selection data handed over by an orientation change is applied once and then cleared.
        if (m_DoSelDateData != null)
        {
            m_MonthGridCtrl.UpdateSelectionFrom(m_DoSelDateData);
            m_DoSelDateData = null;
        }
    }

    protected virtual void AddContent_MainGridCtrl(bool bIsHoriz, CStackLayout Parent)
    {
        CGrid Grid = new()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand
        };
        if (bIsHoriz)
        {
            Grid.AddColumnDefinition(GridLength.Star);
            Grid.AddColumnDefinition(GridLength.Star);
            Grid.AddRowDefinition(GridLength.Star);
            Grid.Add(m_MonthGridCtrl, 0, 0);
            Grid.Add(m_ListCtrl, 1, 0);
        }
        else
        {
            Grid.AddColumnDefinition(GridLength.Star);
            Grid.AddRowDefinition(GridLength.Star);
            Grid.AddRowDefinition(GridLength.Star);
            Grid.Add(m_MonthGridCtrl, 0, 0);
            Grid.Add(m_ListCtrl, 0, 1);
        }

        Parent.Add(Grid);
    }

    protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
    {
        AddContent_MainGridCtrl(bIsHoriz, Parent);
        AktualisiereListe();
    }

    /// <summary>
    /// Async void: exceptions are not passed to any caller; a call made while a build is running is
    /// deferred and run once that build has finished.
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
            // Repeats while calls came in during the await. For example, two filter clicks during
            // one build cause one more build, not two.
            do
            {
                m_bListeErneutAktualisieren = false;
                // The control is detached and shows progress before BuildListData clears and
                // refills this same list object on a worker thread. It is handed back after the
                // build.
                m_ListCtrl.ItemsSource = null;
                ShowListProgress();
                await BuildListData();
                m_ListCtrl.SetGesamtArray(m_AbwesenheitenDataListe, null);
                ShowListData();
            } while (m_bListeErneutAktualisieren);
        }
        finally
        {
            m_bListeWirdAktualisiert = false;
        }
    }

    public Task GoTo(T_Datum Datum)
    {
        m_MonthGridCtrl.GoTo(Datum);
        return ShowData();
    }

    protected override void AddShortcutMenueEintraege()
    {
        base.AddShortcutMenueEintraege();
        AddShortcutImageButton("Heute.png", OnHeute);
        // The filter buttons exist only when an "only mine" filter is available.
        // UpdateIchAlleFilter relies on both buttons having been created.
        if (StammdatenIchFilterAbwesenheiten.HabeIchFilter_Abwesenheiten())
        {
            m_BtnIchFilter = AddShortcutImageButton("ich.png", () =>
            {
                OnIchFilter(true);
            });
            m_BtnAlleFilter = AddShortcutImageButton("alle.png", () =>
            {
                OnIchFilter(false);
            });
            UpdateIchAlleFilter();
        }

        AddShortcutImageButton("uebersicht.png", () =>
        {
            OnUeberblick();
        });
    }

    private void UpdateIchAlleFilter()
    {
        m_BtnIchFilter.ShowSelected(StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten);
        m_BtnAlleFilter.ShowSelected(!StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten);
    }

    private void OnIchFilter(bool bIchFilter)
    {
        // The flag is static and is also read by the document's filters, so the grid is redrawn
        // and the list rebuilt.
        StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten = bIchFilter;
        UpdateIchAlleFilter();
        m_MonthGridCtrl.InvalidateSurface();
        AktualisiereListe();
        return;
    }

    private void OnUeberblick()
    {
        StartNewPage(new PelbeRen.Abwesenheiten.Pages.UeberblickAbwesenheitenPage(m_AbwesenheitenDoc));
    }

    public void OnHeute()
    {
        // The task returned by GoTo is not awaited.
        GoTo(T_Datum.Now);
    }

    #region CalendarAccess

    public T_Datum m_SelectionStart => m_MonthGridCtrl.m_SelectionStart;
    public T_Datum m_SelectionEnde => m_MonthGridCtrl.m_SelectionEnde;
    public T_Datum m_CurrentDatum => m_MonthGridCtrl.m_CurrentDatum;

    protected virtual async Task BuildListData()
    {
        // The build runs via Task.Run, so EnsureCache's blocking waits and the file loading stay
        // off the calling thread. The "only mine" filter is always applied here.
        await Task.Run(async () =>
        {
            await m_AbwesenheitenDoc.BuildAbwesenheitenDataListe(this, m_AbwesenheitenDataListe, m_SelectionStart,
                m_SelectionEnde, true);
        });
        return;
    }

    #endregion

    #region Overrides

    protected override Task<CSuccessResult> ReopenCurrentDocument()
    {
        // Clears cached months and holidays, asks the grid to update, and reports success without
        // waiting for any data to reload.
        m_AbwesenheitenDoc.ClearCache();
        m_MonthGridCtrl.UpdateMonthGridCtrl();
        return Task.FromResult(CSuccessResult.OK(null));
    }

    protected override CDatenstandInfo GetDatenstandInfo()
    {
        return CInfoUeberDatenstand.Current.m_PropAbwesenheiten;
    }

    protected override bool BehandleOrientationChange()
    {
        return true;
    }

    protected override async void OnBehandleOrientationChange()
    {
        CAbwesenheitenView NewView = m_AbwesenheitenDoc.CreateAbwesenheitenView();
        // The new view receives the current grid selection, which its UpdateUI applies. This page
        // is removed only after the new one has been started.
        NewView.m_DoSelDateData = m_MonthGridCtrl.GetDataForDoSelDate();
        await StartNewPage(NewView);
        Navigation.RemovePage(this);
    }

    protected override void LadeDaten_CanBlock()
    {
        List<Task> x = [];
        x.Add(Task.Run(() =>
        {
            System.DateTime Jetzt = System.DateTime.Now;

            // Loads the current month with two months on each side, five in all, and blocks until
            // the loads are done.
            m_AbwesenheitenDoc.EnsureCache(new CMonatJahr(Jetzt.Year, Jetzt.Month), 2).Wait();
        }));
        Task.WhenAll(x).Wait();
    }

    public override string GetPageSubTitle()
    {
        return "Abwesenheiten";
    }

    #endregion

    public bool HabeAbwesenheiten(T_Datum Datum)
    {
        return m_AbwesenheitenDoc.HabeAbwesenheiten(Datum);
    }
}
