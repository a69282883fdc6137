/*
 * Adds a search box and a progress view to the typed list. AddTo places the search container above
 * a StackLayout that holds the progress view and the list, and ShowProgress and ShowListView
 * switch between the two. A search from the container runs StarteSuche, which cancels and awaits
 * any running search before starting StarteSucheImpl. StarteSucheImpl clears the list, filters
 * m_GesamtArray with Match on a worker thread through GetFilteredList, applies the overridable
 * extra-filter and sort hooks, and shows the result as the current array. The search container is
 * shown only when m_bAlwaysShowSearch is set or the full list reaches m_MinAnzahlElementeFuerSuche
 * items.
 */
using ObbeNex.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace ObbeNex.Controls
{
    /// <summary>
    /// T must provide Match, which the filtering and the initial selection rely on.
    /// </summary>
    public class MFListViewMitSuche<T> : MFListView<T> where T : IMatchSuchbegriff
    {
#pragma warning disable CS8602
#pragma warning disable CS8600
#pragma warning disable CS8604
        CProgressControl m_Progress;

        public string m_InitialerFilter;

        CSuchenContainer _SuchenContainer;
        StackLayout _VisibleOnOf;

        public bool m_bAlwaysShowSearch = false;
        /// <summary>
        /// Created on first access through the overridable CreateSuchenContainer, so it picks up
        /// m_InitialerFilter as it stands at that moment.
        /// </summary>
        public CSuchenContainer m_SuchenContainer
        {
            get
            {
                if (_SuchenContainer == null)
                {
                    _SuchenContainer = CreateSuchenContainer(async () =>
                    {
                        await StarteSuche();
                    });
                }
                return _SuchenContainer;
            }
        }

        /// <summary>
        /// Created on first access with the progress view as its child; AddTo clears it and refills
        /// it in its own order.
        /// </summary>
        public StackLayout m_VisibleOnOf
        {
            get
            {
                if (_VisibleOnOf == null)
                {
                    _VisibleOnOf = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            m_Progress.GetMainView()
                        }
                    };
                }
                return _VisibleOnOf;
            }
        }


        public bool m_bBenoetigeSuchenContainer = true;

        /// <summary>
        /// With the default of 40, a list of 39 items hides the search box and a list of 40 shows
        /// it.
        /// </summary>
        public uint m_MinAnzahlElementeFuerSuche = 40;

        

        

        public MFListViewMitSuche() : base()
        {
            m_Progress = new CProgressControl(true, "Bitte warten...");
            m_Progress.IsVisible = false;
        }

        public MFListViewMitSuche(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            m_Progress = new CProgressControl(true, "Bitte warten...");
            m_Progress.IsVisible = false;
        }

        protected virtual CSuchenContainer CreateSuchenContainer(CSuchenContainer.T_StarteSuche _StarteSuche)
        {
            return new CSuchenContainer(_StarteSuche, m_InitialerFilter);
        }

        public override void AddTo(CStackLayout Parent)
        {
            // Clearing first keeps repeated AddTo calls from adding the progress view and the list
            // twice.
            m_VisibleOnOf.Children.Clear();

            var MainView = m_SuchenContainer.GetMainView();
            Parent.Add(MainView);

            m_VisibleOnOf.Add(m_Progress.GetMainView());
            m_VisibleOnOf.Add(this);
            Parent.Add(m_VisibleOnOf);
        }

        /// <summary>
        /// Checks run in this order: always-show wins even with no data, then a null full list,
        /// then the opt-out flag, then the item-count threshold.
        /// </summary>
        public bool BenoetigeSuchenContainer()
        {
            if (m_bAlwaysShowSearch == true)
                return true;

            if (m_GesamtArray == null)
                return false;

            if (m_bBenoetigeSuchenContainer == false)
                return false;


            return m_GesamtArray.Count >= m_MinAnzahlElementeFuerSuche;
        }


        public void SetVisible_SuchenContainer(bool bIsVisible)
        {
            bool NeedContainer = BenoetigeSuchenContainer();

            // The container can be shown only when BenoetigeSuchenContainer allows it; otherwise
            // it stays hidden whatever the caller asks.
            bool bIsVisibleNew = NeedContainer ? bIsVisible : false;
            m_SuchenContainer.IsVisible = bIsVisibleNew;
        }

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            // The progress view is hidden whenever visibility is set, so a pending progress state
            // is dropped.
            m_Progress.IsVisible = false;

            SetVisible_SuchenContainer(bIsVisible);
        }




        public override void SetGesamtArray(IList<T> _GesamtArray, string InitialValue = null)
        {
            base.SetGesamtArray(_GesamtArray);

            // Visibility is re-evaluated here because it depends on the new full list's length.
            m_SuchenContainer.IsVisible = BenoetigeSuchenContainer();


            if (string.IsNullOrEmpty(m_InitialerFilter) == false)
            {
                // One-shot: the callback returns false, so the stored filter is written into the
                // search box once, 250 ms later.
                Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
                {
                    m_SuchenContainer.SetSuchbegriff(m_InitialerFilter);

                    return false;
                });
            }

            if (string.IsNullOrEmpty(InitialValue) == false)
            {
                // Selects the first shown item whose Match accepts InitialValue and stops there;
                // if none matches, the selection is left unchanged.
                foreach (var Curr in m_CurrentArray)
                {
                    if (Curr.Match(InitialValue))
                    {
                        SelectedItem = Curr;
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Holds the token of the search now running; each new search gets a fresh source.
        /// </summary>
        CancellationTokenSource cancelTokenSource;

        Task m_LastTaskSuche;
        public async Task StarteSuche()
        {
            // Loops rather than checking once, because m_LastTaskSuche may be replaced by another
            // call while this one awaits.
            while (m_LastTaskSuche != null && m_LastTaskSuche.IsCompleted == false)
            {
                cancelTokenSource?.Cancel();
                await m_LastTaskSuche;
            }


            cancelTokenSource = new CancellationTokenSource();

            m_LastTaskSuche = StarteSucheImpl();
            await m_LastTaskSuche;
        }

        public async Task StarteSucheImpl()
        {
            var Suchbegriff = m_SuchenContainer.GetSuchbegriff();
            // Stores the term so SetGesamtArray and a later container creation reapply it.
            m_InitialerFilter = Suchbegriff;

            if (ItemsSource != null)
            {
                // The shown list and the selection are cleared while the search runs.
                SetCurrentArray(null);
                SelectedItem = null;
            }

            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                ShowProgress();
            }));

            try
            {

                // On cancellation the list stays empty and ShowListView is skipped; the search
                // that replaced this one later shows the list.
                SetCurrentArray(await GetFilteredList(cancelTokenSource.Token, Suchbegriff));

                Device.BeginInvokeOnMainThread(new Action(() =>
                {
                    ShowListView();
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception E)
            {
                var i = E.StackTrace;
            }
        }


        public async Task StarteSucheOld()
        {
            var Suchbegriff = m_SuchenContainer.GetSuchbegriff();
            m_InitialerFilter = Suchbegriff;

            cancelTokenSource?.Cancel();
            cancelTokenSource = new CancellationTokenSource();

            if (ItemsSource != null)
            {
                SetCurrentArray(null);
                SelectedItem = null;
            }

            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                ShowProgress();
            }));


            try
            {
                SetCurrentArray(await GetFilteredList(cancelTokenSource.Token, Suchbegriff));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception E)
            {
            }


            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                ShowListView();
            }));
        }

        /// <summary>
        /// Runs on the thread pool, so Match and both hooks run off the UI thread. An empty term
        /// copies the whole list without checking cancellation; otherwise cancellation is checked
        /// before each item.
        /// </summary>
        protected virtual Task<IList<T>> GetFilteredList(CancellationToken cancelToken, string Suchbegriff)
        {
            return Task.Run<IList<T>>(() =>
            {
                List<T> Filtered = new List<T>();


                if (string.IsNullOrEmpty(Suchbegriff) == true)
                {
                    Filtered.AddRange(m_GesamtArray);
                }
                else
                {
                    foreach (T curr in m_GesamtArray)
                    {
                        cancelToken.ThrowIfCancellationRequested();


                        if (curr.Match(Suchbegriff))
                            Filtered.Add(curr);
                    }
                }


                Filtered = AnwendenZusatzfilter(Filtered, cancelToken);

                AnwendenSortierung(Filtered, cancelToken);

                return Filtered;
            });
        }

        /// <summary>
        /// Default keeps the list as it is; an override may return a different list.
        /// </summary>
        protected virtual List<T> AnwendenZusatzfilter(List<T> Array, CancellationToken cancelToken)
        {
            return Array;
        }

        /// <summary>
        /// Sorts in place; the default leaves the order of m_GesamtArray.
        /// </summary>
        protected virtual void AnwendenSortierung(List<T> Array, CancellationToken cancelToken)
        {

        }
        public void ShowProgress()
        {
            // Swaps only while the list is visible, so a second call while the progress view is
            // showing changes nothing.
            if (IsVisible == true)
            {
                IsVisible = false;
                m_Progress.IsVisible = true;
            }
        }

        public void ShowListView()
        {
            m_Progress.IsVisible = false;
            this.IsVisible = true;
        }

#pragma warning restore CS8618
#pragma warning restore CS8602
#pragma warning restore CS8600
#pragma warning restore CS8604

    }
}
