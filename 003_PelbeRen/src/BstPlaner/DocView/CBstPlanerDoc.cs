/*
 * Keeps a cache of per-month planner documents and turns a date range into the flat list of
 * entries that the planner view shows. EnsureCache loads holidays once and creates and opens the
 * month documents around a requested month. It adds each month to m_BstPlanerMonatCache before
 * that month is loaded. BuildBstPlanerDataListe first makes sure every month of a selection is
 * cached, then uses FindDoc to group each month's items by day. ClearCache and EnsureCache take
 * the same lock around their changes to the cache list and the holiday flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using PelbeRen.BstPlaner.Base;
using PelbeRen.BstPlaner.XMLElement;
using PelbeRen.Termine.Base;
using PelbeRen.ZeitmgmtBase.Base;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.DocView;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.BstPlaner.DocView
{
    /// <summary>
    /// Derives from the month document, so it shares the file base path, extension, title and
    /// access check, but it stands for no single month of its own.
    /// </summary>
    public class CBstPlanerDoc : CBstPlanerMonatDoc
    {
        /// <summary>
        /// Created by the first EnsureCache and kept across ClearCache, which only empties its
        /// cache; BuildBstPlanerDataListe reads the holidays of each day from it.
        /// </summary>
        public CFeiertagVerwaltung m_FeiertagVerwaltung = null;
        /// <summary>
        /// Set once holidays were requested; ClearCache resets it so the next EnsureCache requests
        /// them again.
        /// </summary>
        bool m_bFeiertageGeladen;
        public CBstPlanerView m_BstPlanerView = null;
        /// <summary>
        /// Optional start data, passed on unchanged to each view this container creates.
        /// </summary>
        private IBstPlanerWidgetStartApplicationWithData m_StartData = null;
        /// <summary>
        /// One entry per month, in no particular order; FindDoc searches it linearly, and
        /// EnsureCache adds a month only when FindDoc does not find it.
        /// </summary>
        public List<CBstPlanerMonatDoc> m_BstPlanerMonatCache = new List<CBstPlanerMonatDoc>();
        /// <summary>
        /// Passes null as the month to the base, since the container is not tied to one month.
        /// </summary>
        public CBstPlanerDoc(IBstPlanerWidgetStartApplicationWithData _StartData = null) : base(null)
        {
            m_StartData = _StartData;
        }

        /// <summary>
        /// Each call makes a new view and replaces m_BstPlanerView with it.
        /// </summary>
        public CBstPlanerView CreateBstPlanerView()
        {
            m_BstPlanerView = new CBstPlanerView(this, m_StartData);
            return m_BstPlanerView;
        }
        public override CView CreateView()
        {
            return CreateBstPlanerView();
        }

        /// <summary>
        /// Matches by CMonatJahr.Compare returning 0 and returns the first hit, or null when the
        /// month is not cached.
        /// </summary>
        public CBstPlanerMonatDoc FindDoc(CMonatJahr MonatJahr)
        {
            foreach (CBstPlanerMonatDoc oneDoc in m_BstPlanerMonatCache)
            {
                if (oneDoc.m_MonatJahr.Compare(MonatJahr) == 0)
                {
                    return oneDoc;
                }
            }
            return null;
        }

        public void ClearCache()
        {
            // Same lock as EnsureCache, so the list is not cleared while EnsureCache is walking or
            // filling it.
            lock (this)
            {
                if (null!= m_FeiertagVerwaltung)
                {
                    m_FeiertagVerwaltung.ClearCache();
                }
                m_bFeiertageGeladen = false;
                m_BstPlanerMonatCache.Clear();
            }
        }

        /// <summary>
        /// Factory for cache entries; a derived container can override it to store its own month
        /// document type.
        /// </summary>
        protected virtual CBstPlanerMonatDoc CreateCacheBstPlanerMonatDoc(CMonatJahr MonatJahr)
        {
            return new CBstPlanerMonatDoc(MonatJahr);
        }

        /// <summary>
        /// Makes sure MonatJahr and ZusaetzlicheMonate months on either side of it are cached, and
        /// opens each one that has a file. With bUseTasks, the returned task finishes when all
        /// started loads finish; without it, month files are read synchronously before the method
        /// returns.
        /// </summary>
        public Task EnsureCache(CMonatJahr MonatJahr, uint ZusaetzlicheMonate, bool bUseTasks = true)
        {
            lock (this)
            {
                // Blocks until the CSeriennummernHelper update finishes, before any month is
                // looked at.
                CSeriennummernHelper.Current.Update().Wait();
                List<Task> taskList = new List<Task>();
                if (!m_bFeiertageGeladen)
                {
                    if (null == m_FeiertagVerwaltung)
                        m_FeiertagVerwaltung = new CFeiertagVerwaltung();
                    m_bFeiertageGeladen = true;
                    // Holidays are loaded once after creation or ClearCache, for the year of the
                    // first month requested.
                    Task t = m_FeiertagVerwaltung.EnsureCache(MonatJahr.m_Jahr, ZusaetzlicheMonate, bUseTasks);
                    // Only holiday work that is still running is added to the wait list.
                    if (!t.IsCompleted)
                    {
                        taskList.Add(t);
                    }
                }

                // Copies the month so stepping does not change the caller's object, then steps
                // back to the first month of the window.
                CMonatJahr CheckMonatJahr = new CMonatJahr(MonatJahr);
                CheckMonatJahr.Add(-(int)ZusaetzlicheMonate);

                // Covers 2 * ZusaetzlicheMonate + 1 months: with month 5 and 1 extra month, months
                // 4, 5 and 6 are checked; with 0 extra months, only the month itself.
                for (uint i = 0; i <= 2 * ZusaetzlicheMonate; i++)
                {
                    CBstPlanerMonatDoc oneDoc = FindDoc(CheckMonatJahr);
                    if (oneDoc == null)
                    {
                        oneDoc = CreateCacheBstPlanerMonatDoc(CheckMonatJahr);

                        // Added before loading, so a later call finds the entry even while its
                        // load is still running and does not open it twice. A month without a file
                        // stays cached with empty data.
                        m_BstPlanerMonatCache.Add(oneDoc);
                        if (oneDoc.FileExists())
                        {
                            if (bUseTasks)
                            {
                                // Started here but not awaited inside the lock; the caller waits
                                // through the returned task.
                                taskList.Add(oneDoc.OnOpenDocument());
                            }
                            else
                            {
                                oneDoc.OnOpenDocumentNow(oneDoc.GetFileName());
                            }
                        }

                    }
                    CheckMonatJahr.Incr();
                }

                if (!bUseTasks)
                {
                    return Task.FromResult(true);
                }
                return Task.WhenAll(taskList);

            }
        }
        /// <summary>
        /// Fills the caller's list with, for each day, a header, then that day's holidays, then its
        /// items; a day without items gets one placeholder item. The view parameter hides the field
        /// of the same name, so the entries receive the view that is passed in.
        /// </summary>
        public async Task BuildBstPlanerDataListe(CBstPlanerView m_BstPlanerView,
                List<CBstPlanerListEntryBase> m_BstPlanerDataListe, T_Datum m_SelectionStart,
                T_Datum m_SelectionEnde, bool bBeachteIchFilter)
        {
            CMonatJahr CheckBereichStart = new CMonatJahr(m_SelectionStart.Jahr, m_SelectionStart.Monat);
            CMonatJahr CheckBereichEnde = new CMonatJahr(m_SelectionEnde.Jahr, m_SelectionEnde.Monat);

            // One month around each end of the selection is cached, and every month in between
            // as well, so FindDoc finds each month of the range.
            await EnsureCache(CheckBereichStart, 1, true);
            await EnsureCache(CheckBereichEnde, 1, true);
            CMonatJahr CheckBereichMonat = new CMonatJahr(CheckBereichStart);
            // Caches each month from start to end with no extra months; months already cached are
            // skipped inside EnsureCache.
            while (CheckBereichMonat.Compare(CheckBereichEnde) <= 0)
            {
                await EnsureCache(CheckBereichMonat, 0, true);
                CheckBereichMonat.Incr();
            }
            CBstPlanerTagListe TagListe = new CBstPlanerTagListe();
            T_Datum CheckDatum = new T_Datum(m_SelectionStart);
            // Walks day by day and includes both ends of the selection; for each day it scans the
            // whole item list of that month and keeps the items whose date equals the day.
            while (CheckDatum.Compare(m_SelectionEnde) <= 0)
            {
                CMonatJahr CheckMonatJahr = new CMonatJahr(CheckDatum.Jahr, CheckDatum.Monat);
                List<XmlElementBstPlaner> MonatsListe = FindDoc(CheckMonatJahr).m_XmlData.GetList();
                // GetOrCreate makes the day exist even when it has no items, which the placeholder
                // pass below relies on.
                CBstPlanerTag DestTag = TagListe.GetOrCreate(CheckDatum);
                foreach (XmlElementBstPlaner oneXml in MonatsListe)
                {
                    if (oneXml.m_XmlDatum.Value.Compare(CheckDatum) == 0)
                    {
                        DestTag.Insert(oneXml);
                    }
                }
                CheckDatum.Incr();
            }

            foreach (var oneTag in TagListe)
            {
                // The placeholder keeps an empty day visible with one marked entry under its
                // header.
                if (oneTag.Count == 0)
                {
                    oneTag.Insert(XmlElementBstPlaner.Get_KeinePlanung_BstPlaner(oneTag.m_Datum));
                }
            }


            // The caller's list is cleared only after all loading is done, so it keeps its old
            // contents during the awaits above.
            m_BstPlanerDataListe.Clear();
            foreach (var oneTag in TagListe)
            {
                m_BstPlanerDataListe.Add(new CBstPlanerHeaderListEntry(oneTag.m_Datum));
                // Index counts the items within one day and starts again at 0 for each header.
                int Index = 0;
                List<PelbeRen.Termine.Base.CFeiertagInfoTermin> FeiertagList = new List<PelbeRen.Termine.Base.CFeiertagInfoTermin>();
                // m_FeiertagVerwaltung exists here because the EnsureCache calls above create it
                // whenever the holiday flag is not yet set.
                m_FeiertagVerwaltung.AddFeiertage(oneTag.m_Datum, FeiertagList, false);
                foreach (var oneFeiertag in FeiertagList)
                {
                    m_BstPlanerDataListe.Add(new CBstPlanerFeiertagListEntry(oneFeiertag));
                }
                foreach (XmlElementBstPlaner oneListe in oneTag)
                {
                    m_BstPlanerDataListe.Add(new CBstPlanerListEntry(m_BstPlanerView, this, oneListe, Index++));
                }
            }
        }

        public void LoadDocumentAndOpenView(PageBaseWithProgress Parent)
        {
            // Without access, an alert is posted to the main thread and no page is opened; the
            // method returns without waiting for the alert.
            if (!HabeZugangsrecht())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Parent.DisplayAlert("Information", "Kein Zugang zu " + GetProjektTitle(), "OK");
                });
                return;
            }
            // CreateView makes a new view each time, so each call opens a fresh page.
            Parent.StartNewPage(CreateView());
        }
    }
}
