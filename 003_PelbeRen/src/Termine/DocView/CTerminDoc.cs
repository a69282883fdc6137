/*
 * Gathers appointments for a date range from per-month files, chosen device calendars, holidays
 * and absences, and turns them into a flat list of day headers and entries for the appointment
 * view. EnsureCache creates the month documents and device calendar data around a month and starts
 * loading them. BuildTerminDataListe awaits that loading and then reads only from those caches, so
 * a month it does not find simply adds nothing. Changes the user makes are not written to month
 * files here but queued in the pending-update document, which UpdateTerminDocPendingUpdateData
 * must have loaded before OnNewItemMain or the counters are used. ClearCache and EnsureCache lock
 * the same instance.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;
using PlattformSpecific.NotificationImpl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.DocView
{
    public class CTerminDoc : CTerminMonatDoc
    {
        /// <summary>
        /// Holiday source, also handed to m_Abwesenheiten; created by the first EnsureCache, and
        /// BuildTerminDataListe uses it without a null check, relying on its own EnsureCache calls
        /// to create it.
        /// </summary>
        public CFeiertagVerwaltung m_FeiertagVerwaltung;
        /// <summary>
        /// Set once holidays have been requested; reset by ClearCache so the next EnsureCache asks
        /// again.
        /// </summary>
        bool m_bFeiertageGeladen;
        /// <summary>
        /// Created only when the access rights show absences in the planner in some form.
        /// </summary>
        internal Abwesenheiten.DocView.CAbwesenheitenDoc m_Abwesenheiten;
        public CalendarFromOS.CChoosenCalendarDoc m_ChoosenCalendarDoc;
        /// <summary>
        /// Queue of changes not yet sent to the server; null until UpdateTerminDocPendingUpdateData
        /// runs.
        /// </summary>
        private CTerminDocPendingUpdateData TerminDocPendingUpdateData;
        public CTerminView m_TerminView;
        protected ITerminWidgetStartApplicationWithData m_StartData;


        /// <summary>
        /// While the queue is not loaded a new empty list comes back, so anything added to it is
        /// lost; otherwise the live queued list is returned.
        /// </summary>
        public List<XmlElementTerminUpdateAtServerItem> PendingUpdateData
        {
            get
            {
                if (TerminDocPendingUpdateData == null)
                {
                    return new List<XmlElementTerminUpdateAtServerItem>();
                }

                return TerminDocPendingUpdateData.m_DataUpdateAtServer.GetList();
            }
        }

        /// <summary>
        /// Month documents requested so far; searched linearly by FindDoc and emptied only by
        /// ClearCache.
        /// </summary>
        private List<CTerminMonatDoc> m_TerminMonatCache = new List<CTerminMonatDoc>();
        /// <summary>
        /// Device calendar data per month, filled only while at least one OS calendar is chosen.
        /// </summary>
        public List<CalendarFromOS.COSTerminMonatData> m_OSTerminMonatCache = new List<CalendarFromOS.COSTerminMonatData>();


        public CTerminDoc(ITerminWidgetStartApplicationWithData _StartData = null) : base(null)
        {
            m_StartData = _StartData;
        }

        /// <summary>
        /// The view is kept so OnNewItemMain can flag it for a refresh.
        /// </summary>
        public CTerminView CreateTerminView()
        {
            m_TerminView = new CTerminView(this, m_StartData);
            return m_TerminView;
        }

        public override CView CreateView()
        {
            return CreateTerminView();
        }

        /// <summary>
        /// Returns null when the month was never requested through EnsureCache.
        /// </summary>
        public CTerminMonatDoc FindDoc(CMonatJahr MonatJahr)
        {
            foreach (var Entry in m_TerminMonatCache)
            {
                if (Entry.m_MonatJahr.Compare(MonatJahr) == 0)
                {
                    return Entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Same linear lookup as FindDoc, over the device calendar cache.
        /// </summary>
        public CalendarFromOS.COSTerminMonatData FindOSTerminMonatData(CMonatJahr MonatJahr)
        {
            foreach (var Entry in m_OSTerminMonatCache)
            {
                if (Entry.m_MonatJahr.Compare(MonatJahr) == 0)
                {
                    return Entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops only the in-memory queue; the next UpdateTerminDocPendingUpdateData loads it again
        /// from its file.
        /// </summary>
        public void ClearPendingUpdateData()
        {
            TerminDocPendingUpdateData = null;
        }

        /// <summary>
        /// Takes the same lock as EnsureCache so the caches are not emptied while documents for
        /// them are being registered; holidays and absences keep their objects and only clear their
        /// own caches.
        /// </summary>
        public void ClearCache()
        {
            lock (this)
            {
                if (m_FeiertagVerwaltung != null)
                {
                    m_FeiertagVerwaltung.ClearCache();
                }
                m_bFeiertageGeladen = false;
                m_TerminMonatCache.Clear();
                m_OSTerminMonatCache.Clear();

                if (m_Abwesenheiten != null)
                {
                    m_Abwesenheiten.ClearCache();
                }
            }
        }

        /// <summary>
        /// Starts loading the month plus ZusaetzlicheMonate months on each side and returns one
        /// task for all of it; the lock covers only creating and registering the documents, not the
        /// loading. Each month is cached before its load finishes, so a second call for it does not
        /// wait for that load. Example: March with 1 extra month covers February, March and April.
        /// </summary>
        public Task EnsureCache(CMonatJahr MonatJahr, uint ZusaetzlicheMonate)
        {
            lock (this)
            {
                // Opened synchronously so the check of chosen calendars below already sees the
                // list.
                if (m_ChoosenCalendarDoc == null)
                {
                    m_ChoosenCalendarDoc = new CalendarFromOS.CChoosenCalendarDoc();
                    m_ChoosenCalendarDoc.OnOpenDocumentNow();
                }


                List<Task> Tasks = new List<Task>();
                // Holidays are only requested on the first call after creation or ClearCache, for
                // the year of the first month asked for. Later calls with other years rely on that
                // request.
                if (!m_bFeiertageGeladen)
                {
                    if (m_FeiertagVerwaltung == null)
                        m_FeiertagVerwaltung = new CFeiertagVerwaltung();
                    m_bFeiertageGeladen = true;
                    Tasks.Add(m_FeiertagVerwaltung.EnsureCache(MonatJahr.m_Jahr, ZusaetzlicheMonate, true));
                }

                // A separate object, so moving it does not shift the caller's month; it starts
                // ZusaetzlicheMonate months back.
                CMonatJahr Cur = new CMonatJahr(MonatJahr);
                Cur.Add(-(int)ZusaetzlicheMonate);

                // Runs 2 * ZusaetzlicheMonate + 1 times: the months before, the month itself and
                // the months after.
                for (uint i = 0; i <= 2 * ZusaetzlicheMonate; i++)
                {
                    CTerminMonatDoc Doc = FindDoc(Cur);

                    if (Doc == null)
                    {
                        // A month without a file is still cached, empty, so it is not looked for
                        // again.
                        Doc = new CTerminMonatDoc(Cur);
                        m_TerminMonatCache.Add(Doc);
                        if (Doc.FileExists())
                        {
                            Tasks.Add(Doc.OnOpenDocument());
                        }
                    }


                    // With no calendar chosen no OS data is cached, so a later call creates it
                    // once a calendar has been chosen.
                    if (m_ChoosenCalendarDoc.m_ChoosenCalendars.GetList().Count > 0)
                    {
                        CalendarFromOS.COSTerminMonatData OSDoc = FindOSTerminMonatData(Cur);
                        if (OSDoc == null)
                        {
                            OSDoc = new CalendarFromOS.COSTerminMonatData(Cur, m_ChoosenCalendarDoc);
                            m_OSTerminMonatCache.Add(OSDoc);
                            Tasks.Add(OSDoc.LeseTermine());
                        }
                    }


                    // Absences are loaded whenever the setting shows them in any form;
                    // ShowAbwesenheit decides per item later.
                    if (CZugangsrecht.Current.ZugangsInformation_Termine.m_AbwesenheitsplanerImTerminplaner != T_AbwesenheitsplanerImTerminplaner_Darstellung.NichtImTerminplanerAnzeigen)
                    {
                        if (m_Abwesenheiten == null)
                        {
                            m_Abwesenheiten = new Abwesenheiten.DocView.CAbwesenheitenDoc();
                            m_Abwesenheiten.m_FeiertagVerwaltung = m_FeiertagVerwaltung;
                        }

                        // Uses the month passed in with one extra month, not Cur, so the requested
                        // range is the same on every pass.
                        Tasks.Add(m_Abwesenheiten.EnsureCache(new CMonatJahr(MonatJahr.m_Jahr, MonatJahr.m_Monat), 1, false));
                    }

                    Cur.Incr();
                }
                return Task.WhenAll(Tasks);
            }
        }

        /// <summary>
        /// Queues a change: only NewItem means a new appointment, only OldItem a deletion, both an
        /// edit. Nothing is written to month files; the item is appended to the pending queue, the
        /// queue file is saved and the save result returned. Requires the queue loaded by
        /// UpdateTerminDocPendingUpdateData.
        /// </summary>
        public async Task<CSuccessResult> OnNewItemMain(XmlElementTermin OldItem, XmlElementTermin NewItem, bool bIgnoriereFehlerBeiUpdate = false)
        {
            if (OldItem != null && NewItem != null)
            {
                // An edit with no difference is reported as success and nothing is queued.
                if (OldItem.isEqual(NewItem))
                {
                    CNotificator.DoShowToast("Keine Änderung festgestellt", ToastNotificatorDuration.Short);
                    return CSuccessResult.OK();
                }
            }


            if (OldItem != null)
            {
                // Only one pending change per original appointment is allowed, so a second edit or
                // deletion of the same item is refused.
                foreach (var Entry in TerminDocPendingUpdateData.m_DataUpdateAtServer.GetList())
                {
                    if (Entry.m_XmlHasOldData.Value && Entry.m_XmlOldData.isEqual(OldItem))
                    {
                        return CSuccessResult.Fehler("Dieser Eintrag hat bereits eine ausstehende Änderung.");
                    }
                }
            }


            var Item = new XmlElementTerminUpdateAtServerItem();
            Item.m_XmlIgnoriereFehlerBeiUpdate.Value = bIgnoriereFehlerBeiUpdate;
            Item.m_XmlHasOldData.Value = OldItem != null;
            if (Item.m_XmlHasOldData.Value)
            {
                Item.m_XmlOldData.CopyFrom(OldItem);
            }
            Item.m_XmlHasNewData.Value = NewItem != null;
            if (Item.m_XmlHasNewData.Value)
            {
                Item.m_XmlNewData.CopyFrom(NewItem);
            }
            // Both null would queue a change that neither removes nor adds anything.
            if (!Item.m_XmlHasOldData.Value && !Item.m_XmlHasNewData.Value)
            {
                return CSuccessResult.Fehler("Interner Fehler: weder alt noch neu zum Ändern angegeben");
            }

            TerminDocPendingUpdateData.m_DataUpdateAtServer.GetList().Add(Item);
            var Result = await TerminDocPendingUpdateData.OnSaveDocument();

            if (m_TerminView != null)
            {
                // Tells the view to reload when the app next appears, so the queued change becomes
                // visible.
                m_TerminView.m_bDoAktualisierungInOnAppAppearing = true;
            }

            return Result;
        }

        /// <summary>
        /// Number of queued changes; the queue must be loaded.
        /// </summary>
        public int GetCountNotSync()
        {
            return TerminDocPendingUpdateData.GetCountNotSync();
        }

        public int GetCountOnlyWarning()
        {
            return TerminDocPendingUpdateData.GetCountOnlyWarning();
        }

        /// <summary>
        /// Loads the queue once; later calls do nothing until ClearPendingUpdateData resets it.
        /// With no file the queue starts empty.
        /// </summary>
        public async Task UpdateTerminDocPendingUpdateData()
        {
            if (TerminDocPendingUpdateData == null)
            {
                TerminDocPendingUpdateData = new CTerminDocPendingUpdateData();
                if (TerminDocPendingUpdateData.FileExists())
                {
                    await TerminDocPendingUpdateData.OnOpenDocument();
                }
            }
        }

        /// <summary>
        /// With no queue loaded there is nothing to delete, and a completed task is returned.
        /// </summary>
        internal Task OnLoeschen_DataUpdateAtServer(XmlElementTerminUpdateAtServerItem Item)
        {
            if (TerminDocPendingUpdateData == null)
            {
                return Task.FromResult(true);
            }
            return TerminDocPendingUpdateData.OnLoeschen_DataUpdateAtServer(Item);
        }

        /// <summary>
        /// The base list keeps empty days with a placeholder entry; the year list overrides this to
        /// drop them.
        /// </summary>
        protected virtual bool ShowAlsoDaysWithoutTermin()
        {
            return true;
        }

        /// <summary>
        /// Maps the rights setting to a per-item decision: never, only absences the current user is
        /// part of, only those flagged for the planner, or all. Any other value hides the item.
        /// </summary>
        private bool ShowAbwesenheit(Abwesenheiten.XMLElement.XmlElementAbwesenheit Item)
        {
            switch (CZugangsrecht.Current.ZugangsInformation_Termine.m_AbwesenheitsplanerImTerminplaner)
            {
                case T_AbwesenheitsplanerImTerminplaner_Darstellung.NichtImTerminplanerAnzeigen: return false;
                case T_AbwesenheitsplanerImTerminplaner_Darstellung.AbsenzenNurBeiBetroffenerPersonImTerminplanerAnzeigen: return Item.IchBinBeteiligt();
                case T_AbwesenheitsplanerImTerminplaner_Darstellung.AbsenzenNachEinstellungAnzeigen: return Item.m_XmlImPlanerAnzeigen.Value;
                case T_AbwesenheitsplanerImTerminplaner_Darstellung.AlleAbsenzenInTerminplanerAnzeigen: return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds m_TerminDataListe for the inclusive date range: each day gets a header, then
        /// its holidays, then its appointments and absence lines, numbered from 0 within the day.
        /// When bBeachteIchFilter is set and the global only-mine filter is on, only appointments
        /// involving the current user are kept, and MatchTermin filters further.
        /// </summary>
        public async Task BuildTerminDataListe(CTerminView m_TerminView,
                                    List<CTerminListEntryBase> m_TerminDataListe,
                                    T_Datum m_SelectionStart,
                                    T_Datum m_SelectionEnde,
                                    bool bBeachteIchFilter)
        {
            var BereichStart = new CMonatJahr(m_SelectionStart.Jahr, m_SelectionStart.Monat);
            var BereichEnde = new CMonatJahr(m_SelectionEnde.Jahr, m_SelectionEnde.Monat);

            CMonatJahr Cur = new CMonatJahr(BereichStart);
            // Each month of the range is loaded with one neighbour on each side, and each call is
            // awaited before the next.
            while (Cur.Compare(BereichEnde) <= 0)
            {
                await EnsureCache(Cur, 1);
                Cur.Incr();
            }

            await EnsureCache(BereichStart, 1);
            await EnsureCache(BereichEnde, 1);

            var TerminTagListe = new CTerminTagListe();

            var IchNutzer = CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer;


            // Walks every day of the range inclusive, so each day gets an entry in TerminTagListe
            // even when nothing falls on it.
            T_Datum Date = new T_Datum(m_SelectionStart);
            while (Date.Compare(m_SelectionEnde) <= 0)
            {
                var MonatJahr = new CMonatJahr(Date.Jahr, Date.Monat);

                // Appointments from the month file and from device calendars are merged per day.
                List<XmlElementTermin> LstTermine = new List<XmlElementTermin>();

                var CurTerminDoc = FindDoc(MonatJahr);
                if (CurTerminDoc != null)
                {
                    LstTermine.AddRange(CurTerminDoc.m_XmlData.GetList());
                }

                var CurOS = FindOSTerminMonatData(MonatJahr);
                if (CurOS != null)
                {
                    LstTermine.AddRange(CurOS.m_Temine);
                }

                var CurTerminTag = TerminTagListe.GetOrCreate(Date);

                foreach (var Termin in LstTermine)
                {
                    // The whole month is scanned for each day, keeping only entries dated on this
                    // day.
                    if (Termin.m_XmlZeitstempel.Datum.Compare(Date) == 0)
                    {
                        if (!bBeachteIchFilter || !StammdatenIchFilter.m_bNurMeineTermine || Termin.IchBinBeteiligt(IchNutzer))
                        {
                            if (MatchTermin(Termin))
                            {
                                CurTerminTag.Insert(Termin);
                            }
                        }
                    }
                }

                Date.Incr();
            }

            // Placeholders are added before absences, so a day with only absences still shows the
            // no-appointments placeholder.
            if (ShowAlsoDaysWithoutTermin())
            {
                foreach (CTerminTag Entry in TerminTagListe)
                {
                    if (Entry.Count == 0)
                    {
                        Entry.Insert(XmlElementTermin.Get_KeineTermine_TerminItem(Entry.m_Datum));
                    }
                }
            }


            if (m_Abwesenheiten != null)
            {
                foreach (CTerminTag Entry in TerminTagListe)
                {
                    Abwesenheiten.DocView.CAbwesenheitenMonatDoc Doc = m_Abwesenheiten.FindDoc(new CMonatJahr(Entry.m_Datum.Jahr, Entry.m_Datum.Monat));
                    if (Doc != null)
                    {
                        foreach (var Item in Doc.m_XmlData.GetList())
                        {
                            if (Item.m_XmlDatum.Value.Compare(Entry.m_Datum) == 0)
                            {
                                if (ShowAbwesenheit(Item))
                                {
                                    StringBuilder Sb = new StringBuilder();
                                    Sb.Append(Item.GetZeitbereichAlsText());
                                    CCommon.AppendText(Sb, Item.GetTypAlsText(), " ");
                                    CCommon.AppendText(Sb, Item.GetPersonalAlsText(), " ");
                                    CCommon.AppendText(Sb, Item.m_XmlZusatztext.Value, " ");
                                    // An absence is shown as a placeholder-style entry carrying
                                    // time range, type, persons and extra text joined by spaces.
                                    var XmlTermin = XmlElementTermin.Get_KeineTermine_TerminItem(Entry.m_Datum, Sb.ToString());
                                    if (MatchTermin(XmlTermin))
                                    {
                                        Entry.Insert(XmlTermin);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs after absences are added, so a day holding only absences is kept.
            if (!ShowAlsoDaysWithoutTermin())
            {
                // Goes backwards so RemoveAt does not shift indexes still to be visited.
                for (int i = TerminTagListe.Count - 1; i >= 0; --i)
                {
                    if (TerminTagListe[i].Count == 0)
                    {
                        TerminTagListe.RemoveAt(i);
                    }
                }
            }


            m_TerminDataListe.Clear();
            foreach (CTerminTag Entry in TerminTagListe)
            {
                m_TerminDataListe.Add(new CTerminHeaderListEntry(Entry.m_Datum));

                // Running index within the day; holidays take the first numbers.
                int i = 0;

                List<CFeiertagInfoTermin> LstFeiertage = new List<CFeiertagInfoTermin>();
                m_FeiertagVerwaltung.AddFeiertage(Entry.m_Datum, LstFeiertage, true);
                foreach (var Feiertag in LstFeiertage)
                {
                    var Termin = new XmlElementTermin(Feiertag);

                    m_TerminDataListe.Add(new CTerminListEntry(m_TerminView, this, Termin, i++));
                }


                foreach (var Termin in Entry)
                {
                    m_TerminDataListe.Add(new CTerminListEntry(m_TerminView, this, Termin, i++));
                }
            }
        }

        protected virtual bool MatchTermin(XmlElementTermin termin)
        {
            return true;
        }

        /// <summary>
        /// Without access an alert is shown on the main thread and nothing opens; otherwise the
        /// view from CreateView is pushed, which must be a PageBaseWithProgress or the cast throws.
        /// </summary>
        public void LoadDocumentAndOpenView(PageBaseWithProgress Parent)
        {
            if (!HabeZugangsrecht())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Parent.DisplayAlert("Information", "Kein Zugang zu " + GetProjektTitle(), "OK");
                });
                return;
            }

            Parent.StartNewPage((PageBaseWithProgress)CreateView());
        }


    }
}
