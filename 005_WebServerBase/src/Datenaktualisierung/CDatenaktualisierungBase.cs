/*
 * Tracks and drives one background data update through its statuses. StarteTask checks under a
 * per-label lock whether the update may start, marks it InArbeit and runs DoBkAction on a pool
 * thread under a document lock. CanStartTaskNow walks the connection test, access right, network
 * type, dependencies and the parent step's own veto. DoBkAction calls the subclass's
 * DoAktualisierung, and the final status is reported back to the parent step through OnNewStatus.
 * The status lives in CDatenaktualisierungStatus, which after construction changes only through
 * SetTaskStatusNow. Status queries, status text and wrapped info lines are all built from that
 * status plus m_LastMessage and the progress fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using PlattformSpecific.Download;
using ObbeNex.Download;
using WebServerBase.Assistenten;
using WebServerBase.DownloadTask;
using ObbeNex.Base;

namespace WebServerBase.Datenaktualisierung
{
    /// <summary>
    /// Holds the current status for one CDatenaktualisierungBase. The setter is private, so
    /// SetTaskStatusNow is the only way to change it from outside.
    /// </summary>
    public class CDatenaktualisierungStatus
    {
        T_DatenaktualisierungStatus _Status; // private backer storage
        public T_DatenaktualisierungStatus m_Status
        {
            get => _Status;
            private set
            {
                if (_Status != value)
                {
                    _Status = value;
                }
            }
        }
        CDatenaktualisierungBase m_Parent;

        public CDatenaktualisierungStatus(
            CDatenaktualisierungBase _Parent,
            T_DatenaktualisierungStatus _InitialStatus = T_DatenaktualisierungStatus.WarteAufStart
            )
        {
            _Status = _InitialStatus;
            m_Parent = _Parent;
        }

        /// <summary>
        /// Does not change the stored status. It only forwards the report to the owner, which
        /// passes it on to its parent step.
        /// </summary>
        public void OnNewStatus(T_DatenaktualisierungStatus Status, string Fehlermeldung)
        {
            m_Parent.OnNewStatus(Status, Fehlermeldung);
        }

        public void SetTaskStatusNow(T_DatenaktualisierungStatus Status)
        {
            m_Status = Status;
        }
    }

    public abstract class CDatenaktualisierungBase : IDownloadImmediateProgress, IDatenaktualisierungBase
    {
        /// <summary>
        /// Copied from the parent step in the constructor and handed to every download task that
        /// CDatenaktualisierung creates.
        /// </summary>
        public bool m_bResetAll;
        /// <summary>
        /// Names the document lock taken around DoBkAction in StarteTask. RemoveExclusiveLock sets
        /// it to null.
        /// </summary>
        protected string m_strDocumentLockObject;

        /// <summary>
        /// CanStartTaskNow refuses only when the passed count exceeds this value. A count of 9
        /// still starts, while 10 does not.
        /// </summary>
        protected const int MaximumParallelDownloadTasks = 9;
        /// <summary>
        /// Set by every StarteTask call before any check, so it holds the count from the last
        /// attempt.
        /// </summary>
        int CurrentCountParallelDownloadTasks;

        /// <summary>
        /// When true, CanStartTaskNow skips the network-type checks, so neither
        /// BeendetDaAusgeschaltet nor BeendetDaMetered is set.
        /// </summary>
        public bool m_bIgnoreMeteredOderAusgeschaltet;

        public CDatenaktualisierungStatus m_CurStatus;
        public T_DatenaktualisierungStatus m_Status
        {
            get
            {
                return m_CurStatus.m_Status;
            }
        }

        string m_BezeichnungUrl = "";
        string m_Url = "";
        string m_UrlZertifikatFingerabdruck = "";

        protected int m_Progress;
        protected string m_ProgressText = "";
        protected string m_LastMessage = "";
        /// <summary>
        /// Created fresh in StarteTask and shared with another instance by SetUrlData(Other).
        /// DoCancelNow cancels it and then clears the reference.
        /// </summary>
        public CancellationTokenSource cancelTokenSource;
        protected CAssistentSchritt_DatenaktualisierungBase m_Parent;
        /// <summary>
        /// Updates that must finish before this one may start. If any of them fails, this one is
        /// set to Fehler.
        /// </summary>
        public List<CDatenaktualisierungBase> m_ErstFortsetzenWennDieseBeendet = new List<CDatenaktualisierungBase>();
        /// <summary>
        /// Counted by IstRunningOderWartestellung, so this update still reads as running while any
        /// of these waits or runs.
        /// </summary>
        public List<CDatenaktualisierungBase> m_NewlyGeneratedDatenaktualisierungen = new List<CDatenaktualisierungBase>();

        /// <summary>
        /// Takes the reset and ignore flags from the parent step once, at construction. Later
        /// changes on the parent are not picked up.
        /// </summary>
        public CDatenaktualisierungBase(CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            m_CurStatus = new CDatenaktualisierungStatus(this, T_DatenaktualisierungStatus.WarteAufStart);
            m_Parent = _Parent;
            m_bResetAll = m_Parent.m_bResetAll;
            m_bIgnoreMeteredOderAusgeschaltet = m_Parent.m_bIgnoreMeteredOderAusgeschaltet;
        }

        /// <summary>
        /// Copies the label, URL and fingerprint, and also the token source. Both instances then
        /// hold the same source, so cancelling it through either one cancels both downloads.
        /// </summary>
        public void SetUrlData(CDatenaktualisierungBase Other)
        {
            m_BezeichnungUrl = Other.m_BezeichnungUrl;
            m_Url = Other.m_Url;
            m_UrlZertifikatFingerabdruck = Other.m_UrlZertifikatFingerabdruck;
            this.cancelTokenSource = Other.cancelTokenSource;
        }

        public void SetUrlData(string _BezeichnungUrl, string _Url, string _UrlZertifikatFingerabdruck)
        {
            m_BezeichnungUrl = _BezeichnungUrl;
            m_Url = _Url;
            m_UrlZertifikatFingerabdruck = _UrlZertifikatFingerabdruck;
        }

        public string GetBezeichnungUrl()
        {
            return m_BezeichnungUrl;
        }

        public string GetUrl()
        {
            return m_Url;
        }

        public string GetUrlZertifikatFingerabdruck()
        {
            return m_UrlZertifikatFingerabdruck;
        }

        /// <summary>
        /// Acts only while this update or any newly generated one waits or runs. It reports
        /// Cancelled to the parent first, then cancels the token so a running download sees it.
        /// Finally it drops the reference, so a later call finds no source and skips Cancel through
        /// ?.
        /// </summary>
        public virtual void DoCancelNow()
        {
            if (IstRunningOderWartestellung())
            {
                OnNewStatus(T_DatenaktualisierungStatus.Cancelled, "");
                cancelTokenSource?.Cancel();
                this.cancelTokenSource = null;
            }
        }

        static bool IstRunningOderWartestellung(T_DatenaktualisierungStatus Status)
        {
            if (Status == T_DatenaktualisierungStatus.WarteAufStart)
            {
                return true;
            }
            if (Status == T_DatenaktualisierungStatus.InArbeit)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Everything that is neither waiting, running nor Abgeschlossen counts as failed. That
        /// includes Cancelled, ZugangsRechtFehlt, BeendetDaMetered and BeendetDaAusgeschaltet.
        /// </summary>
        public static bool IstFehlgeschlagen(T_DatenaktualisierungStatus Status)
        {
            if (IstRunningOderWartestellung(Status))
            {
                return false;
            }
            if (IstErfolgreich(Status))
            {
                return false;
            }
            return true;
        }

        public bool IstAbgebrochen()
        {
            return m_Status == T_DatenaktualisierungStatus.Cancelled;
        }

        public static bool IstErfolgreich(T_DatenaktualisierungStatus Status)
        {
            if (Status == T_DatenaktualisierungStatus.Abgeschlossen)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ZugangsRechtFehlt and BeendetDaAusgeschaltet count here as well as in IstFehlgeschlagen,
        /// so such an update is both failed and ignored. BeendetDaMetered is not ignored.
        /// </summary>
        static bool IstErfolgreichOderWirdIgnoriert(T_DatenaktualisierungStatus Status)
        {
            if (IstErfolgreich(Status))
            {
                return true;
            }
            if (Status == T_DatenaktualisierungStatus.ZugangsRechtFehlt)
            {
                return true;
            }
            if (Status == T_DatenaktualisierungStatus.BeendetDaAusgeschaltet)
            {
                return true;
            }
            return false;
        }

        public bool IstErfolgreichOderWirdIgnoriert()
        {
            return IstErfolgreichOderWirdIgnoriert(m_Status);
        }

        /// <summary>
        /// Checks the newly generated updates recursively first. A parent that has already reached
        /// Abgeschlossen still returns true while one of its generated updates waits.
        /// </summary>
        public bool IstRunningOderWartestellung()
        {
            foreach (var NewlyGeneratedDatenaktualisierung in m_NewlyGeneratedDatenaktualisierungen)
            {
                if (NewlyGeneratedDatenaktualisierung.IstRunningOderWartestellung())
                {
                    return true;
                }
            }
            return IstRunningOderWartestellung(m_Status);
        }

        public bool IstFehlgeschlagen()
        {
            return IstFehlgeschlagen(m_Status);
        }

        public bool IstErfolgreich()
        {
            return IstErfolgreich(m_Status);
        }

        public virtual bool CanHideWennFehlgeschlagen()
        {
            return false;
        }

        /// <summary>
        /// Lists the final statuses explicitly. Any status not listed, including Abgeschlossen,
        /// returns false.
        /// </summary>
        public bool IstStatusFuerBeendetOhneErfolg()
        {
            switch (m_Status)
            {
                case T_DatenaktualisierungStatus.Cancelled:
                case T_DatenaktualisierungStatus.ZugangsRechtFehlt:
                case T_DatenaktualisierungStatus.BeendetDaMetered:
                case T_DatenaktualisierungStatus.BeendetDaAusgeschaltet:
                case T_DatenaktualisierungStatus.Fehler:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the display text from the fixed phrase for the status. For InArbeit it adds the
        /// progress line, for WarteAufStart whatever the override adds, and then m_LastMessage on
        /// its own line if that has visible text. Example: InArbeit with progress 40 and text
        /// "Lade" gives "wird ausgeführt\nLade 40%".
        /// </summary>
        public virtual string GetStatus()
        {
            var Result = GetStatus(m_Status);

            if (m_Status == T_DatenaktualisierungStatus.InArbeit)
            {
                Result = GetProgressAlsText(Result);
            }

            if (m_Status == T_DatenaktualisierungStatus.WarteAufStart)
            {
                Result = GetWarteAufStartAlsText(Result);
            }

            if (!string.IsNullOrWhiteSpace(this.m_LastMessage))
            {
                return Result + "\n" + m_LastMessage;
            }

            return Result;
        }

        public static string GetStatus(T_DatenaktualisierungStatus Status)
        {
            switch (Status)
            {
                case T_DatenaktualisierungStatus.WarteAufStart:
                    return "noch nicht gestartet";
                case T_DatenaktualisierungStatus.InArbeit:
                    return "wird ausgeführt";
                case T_DatenaktualisierungStatus.Fehler:
                    return "es ist ein Fehler aufgetreten";
                case T_DatenaktualisierungStatus.Abgeschlossen:
                    return "abgeschlossen";
                case T_DatenaktualisierungStatus.Cancelled:
                    return "vom Benutzer abgebrochen";
                case T_DatenaktualisierungStatus.ZugangsRechtFehlt:
                    return "nicht ausgeführt da fehlende Berechtigung";
                case T_DatenaktualisierungStatus.BeendetDaMetered:
                    return "nicht ausgeführt da kostenpfl. Verbindung";
                case T_DatenaktualisierungStatus.BeendetDaAusgeschaltet:
                    return "nicht ausgeführt da generell ausgeschaltet";
                default:
                    return "unbekannt";
            }
        }

        public abstract string GetBezeichnung();

        protected abstract CSuccessResult DoAktualisierung();

        /// <summary>
        /// Shared by all instances and keyed by GetBezeichnung. Two updates with the same label
        /// therefore cannot hold it at the same time.
        /// </summary>
        static CLockVerwaltungBase m_LockVerwaltungBase = new CLockVerwaltungBase("");
        /// <summary>
        /// Runs DoAktualisierung synchronously and maps the result to Abgeschlossen with the
        /// success message, or to Fehler with the error text. Exceptions from DoAktualisierung also
        /// become Fehler, with the exception message. The out values are only returned; the caller
        /// reports them.
        /// </summary>
        public virtual void DoBkAction(out T_DatenaktualisierungStatus Status, out string Meldung)
        {
            Status = T_DatenaktualisierungStatus.Fehler;
            Meldung = "";

            using (var TryLock1 = new TryLock(m_LockVerwaltungBase, this.GetBezeichnung()))
            {
                // If the label lock is held elsewhere, the run fails at once with Fehler rather
                // than waiting.
                if (!TryLock1.HasLock)
                { 
                    Meldung = "Es läuft bereits eine Datenaktualisierung";
                    Meldung = Meldung + " für " + GetBezeichnung();
                    Status = T_DatenaktualisierungStatus.Fehler;
                    return;
                }

                try
                {
                    var Result = this.DoAktualisierung();
                    if (CSuccessResult.Success(Result))
                    {
                        Meldung = Result.SuccessMeldung;
                        Status = T_DatenaktualisierungStatus.Abgeschlossen;
                    }
                    else
                    {
                        Status = T_DatenaktualisierungStatus.Fehler;
                        Meldung = CSuccessResult.GetFehlermeldung(Result);
                    }
                }
                catch (System.Exception e)
                {
                    Meldung = e.Message;
                    Status = T_DatenaktualisierungStatus.Fehler;
                }
            }
        }

        /// <summary>
        /// Splits the text into lines at '\n', then wraps each line at word boundaries at about 50
        /// characters. Empty lines and repeated spaces are dropped, and a single word longer than
        /// that stays whole. Example: a line of 48 characters followed by a 5-letter word gives 53
        /// &gt; 50, so the 48 characters are emitted and the word starts a new line.
        /// </summary>
        static void AddInfoZeilenText(string Text, bool bBold, List<CAktualisierungInfoZeile> InfoZeilen)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }

            foreach (var Entry in Text.Split('\n'))
            {
                if (!string.IsNullOrEmpty(Entry))
                {
                    var EntryZeile = new StringBuilder();
                    foreach (var Wort in Entry.Split(' '))
                    {
                        if (!string.IsNullOrEmpty(Wort))
                        {
                            // The check leaves out the joining space, so a line can reach 51
                            // characters: 45 characters, plus a space, plus a 5-letter word.
                            if ((EntryZeile.Length > 0) && (EntryZeile.Length + Wort.Length > 50))
                            {
                                InfoZeilen.Add(new CAktualisierungInfoZeile(EntryZeile.ToString(), bBold));
                                EntryZeile.Clear();
                            }
                            if (EntryZeile.Length > 0)
                            {
                                EntryZeile.Append(' ');
                            }
                            EntryZeile.Append(Wort);
                        }
                    }
                    if (EntryZeile.Length > 0)
                    {
                        InfoZeilen.Add(new CAktualisierungInfoZeile(EntryZeile.ToString(), bBold));
                    }
                }
            }
        }

        /// <summary>
        /// Adds the label as bold lines, followed by the status text as normal lines.
        /// </summary>
        internal void AddInfoZeilen(List<CAktualisierungInfoZeile> InfoZeilen)
        {
            const bool BoldErsteZeile = true;

            AddInfoZeilenText(GetBezeichnung(), BoldErsteZeile, InfoZeilen);
            AddInfoZeilenText(this.GetStatus(), false, InfoZeilen);
        }

        /// <summary>
        /// Stores the parallel count, then, under the label lock, checks CanStartTaskNow and sets
        /// InArbeit. Only after releasing that lock does it clear the messages, create a new token
        /// source and start DoBkAction on a pool thread. An early return leaves the status
        /// unchanged, unless CanStartTaskNow itself reported a final status.
        /// </summary>
        public void StarteTask(int _CurrentCountParallelDownloadTasks)
        {
            CurrentCountParallelDownloadTasks = _CurrentCountParallelDownloadTasks;

            // Relies on the enum order: InArbeit and every value declared after it are treated as
            // started or finished.
            if (m_Status >= T_DatenaktualisierungStatus.InArbeit)
            {
                // Doppelte Aufrufe ignorieren --> Kommando wird entweder gerade abgearbeitet oder beendet.
                return;
            }

            // If the label lock is held, this call returns silently with the status unchanged.
            using (var TryLock1 = new TryLock(m_LockVerwaltungBase, this.GetBezeichnung()))
            {
                if (!TryLock1.HasLock)
                {
                    return;
                }

                if (!CanStartTaskNow())
                {
                    return;
                }

                // Set without the extra lock because the label lock is already held here. Marking
                // the update as started before the background work begins means a repeated
                // StarteTask returns at the status check.
                SetTaskStatusNow_NoLock(T_DatenaktualisierungStatus.InArbeit, "");
            }
            m_LastMessage = "";
            m_ProgressText = "";
            cancelTokenSource = new CancellationTokenSource();
            Task.Run(() =>
            {
                T_DatenaktualisierungStatus Status;
                string Fehlermeldung;
                // The whole background run holds the document lock named by
                // m_strDocumentLockObject. If that lock cannot be taken, the update ends as Fehler
                // with the lock's message and DoBkAction is not called.
                using (var DocLock = new TryLock(CDocumentLock.Current, this.m_strDocumentLockObject))
                {
                    if (DocLock.HasLock)
                    {
                        try
                        {
                            DoBkAction(out Status, out Fehlermeldung);
                        }
                        catch (Exception e)
                        {
                            Status = T_DatenaktualisierungStatus.Fehler;
                            Fehlermeldung = e.Message;
                        }
                    }
                    else
                    {
                        Status = T_DatenaktualisierungStatus.Fehler;
                        Fehlermeldung = DocLock.m_Fehlermeldung;
                    }
                }
                // The final status is only reported to the parent step here; this method does not
                // store it itself.
                OnNewStatus(Status, Fehlermeldung);
            });
        }

        /// <summary>
        /// Only stores the values and notifies nothing. The new text appears the next time
        /// GetStatus is read.
        /// </summary>
        public virtual void SetProgress(int Prozent, string HinweisText)
        {
            if ((m_Progress != Prozent) || (this.m_ProgressText.CompareTo(HinweisText) != 0))
            {
                m_Progress = Prozent;
                m_ProgressText = HinweisText;
            }
        }

        protected virtual string GetWarteAufStartAlsText(string Haupttext)
        {
            return Haupttext;
        }

        /// <summary>
        /// A negative progress hides the percent. For example, -1 with "Lade heruntergeladene
        /// Daten" gives the main text plus that line, and an empty hint leaves just the main text.
        /// </summary>
        string GetProgressAlsText(string Haupttext)
        {
            if (this.m_Progress >= 0)
            {
                return string.Format("{0}\n{1} {2}%", Haupttext, this.m_ProgressText, this.m_Progress);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(this.m_ProgressText))
                {
                    return string.Format("{0}\n{1}", Haupttext, this.m_ProgressText);
                }
            }

            return Haupttext;
        }

        /// <summary>
        /// Two updates count as equal when they have the same status and the same last message.
        /// Progress is not compared.
        /// </summary>
        protected bool IstGleicherStatus(CDatenaktualisierungBase Other)
        {
            if (m_Status != Other.m_Status)
            {
                return false;
            }
            if (this.m_LastMessage.CompareTo(Other.m_LastMessage) != 0)
            {
                return false;
            }
            return true;
        }

        public void SetFehlerStatus(string FehlerMsg)
        {
            OnNewStatus(T_DatenaktualisierungStatus.Fehler, FehlerMsg);
        }

        /// <summary>
        /// A missing network property counts as Never, which CanStartTaskNow turns into
        /// BeendetDaAusgeschaltet unless the ignore flag is set.
        /// </summary>
        public T_DatenaktualisierungNetworkTyp GetDatenaktualisierungNetworkTyp()
        {
            var NetworkProp = GetNetwork();
            if (NetworkProp != null)
            {
                return NetworkProp.Typ;
            }
            return T_DatenaktualisierungNetworkTyp.Never;
        }

        protected abstract CDatenaktualisierungNetworkProperty GetNetwork();

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first that fails. Some failures only
        /// defer the start: it returns false and the status stays unchanged. Others set a final
        /// status through OnNewStatus or SetFehlerStatus. The order is connection test, access
        /// right, network type, dependencies, and the parent step's veto last.
        /// </summary>
        protected virtual bool CanStartTaskNow()
        {
            // Only WarteAufStart can start. This check is repeated after the count test.
            if (m_Status != T_DatenaktualisierungStatus.WarteAufStart)
            {
                return false;
            }

            lock (this)
            {
                if (this.CurrentCountParallelDownloadTasks > MaximumParallelDownloadTasks)
                {
                    return false;
                }
            }

            if (m_Status != T_DatenaktualisierungStatus.WarteAufStart)
            {
                return false;
            }

            // When a connection test is required and no URL is set yet, the update does not start
            // here. It waits while any connection test still waits or runs, and fails once none
            // does. The URL must be present, for example through SetUrlData, before this check can
            // pass.
            if (NeedForStart_Verbindungstest() && string.IsNullOrEmpty(this.m_Url))
            {
                var VerbindungsTest = HabeLaufendenVerbindungstest(GetDatenaktualisierung_Verbindungstest());
                if (VerbindungsTest == null)
                {
                    SetFehlerStatus("Verbindungstest bereits fehlgeschlagen.");
                    return false;
                }

                return false;
            }

            // Waits while the access-right update runs and fails if it failed. A missing
            // access-right update is an internal error.
            if (m_Parent.MitZugangsrecht() && NeedForStart_Zugangsrecht())
            {
                var Zugangsrecht = GetDatenaktualisierung_Zugangsrecht();
                if(Zugangsrecht==null)
                {
                    SetFehlerStatus("interner Fehler: Zugangsrecht-Abholung vorausgesetzt aber nicht vorhanden.");
                    return false;
                }
                if (Zugangsrecht.IstRunningOderWartestellung())
                {
                    return false;
                }
                if (Zugangsrecht.IstFehlgeschlagen())
                {
                    SetFehlerStatus("Lesen Zugangsrechte bereits fehlgeschlagen.");
                    return false;
                }
            }

            // The base version returns false, so a subclass that does not override
            // HabeZugangsrecht ends as ZugangsRechtFehlt whenever it reaches this check.
            if (!HabeZugangsrecht())
            {
                OnNewStatus(T_DatenaktualisierungStatus.ZugangsRechtFehlt, "");
                return false;
            }

            if (!m_bIgnoreMeteredOderAusgeschaltet)
            {
                var NetworkTyp = GetDatenaktualisierungNetworkTyp();

                if (NetworkTyp == T_DatenaktualisierungNetworkTyp.Never)
                {
                    OnNewStatus(T_DatenaktualisierungStatus.BeendetDaAusgeschaltet, "");
                    return false;
                }
                else if (NetworkTyp == T_DatenaktualisierungNetworkTyp.NotMetered)
                {
                    // The metered state is asked of CDownloadManager at the moment of this check.
                    if (CDownloadManager.Current.IsCurrentNetworkMetered())
                    {
                        OnNewStatus(T_DatenaktualisierungStatus.BeendetDaMetered, "");
                        return false;
                    }
                }
            }

            // Each dependency that waits or runs defers the start. The first failed dependency
            // fails this update, with its label in the message.
            foreach (var Datenaktualisierung in m_ErstFortsetzenWennDieseBeendet)
            {
                if (Datenaktualisierung.IstRunningOderWartestellung())
                {
                    return false;
                }
                if (Datenaktualisierung.IstFehlgeschlagen())
                {
                    SetFehlerStatus(string.Format("\"{0}\" bereits fehlgeschlagen.", Datenaktualisierung.GetBezeichnung()));
                    return false;
                }
            }

            if (!m_Parent.CanStartTaskNow(this))
            {
                return false;
            }

            return true;
        }

        protected virtual bool NeedForStart_Verbindungstest()
        {
            return true;
        }

        protected virtual bool NeedForStart_Zugangsrecht()
        {
            return true;
        }

        protected virtual bool HabeZugangsrecht()
        {
            return false;
        }

        CDatenaktualisierungBase GetDatenaktualisierung_Zugangsrecht()
        {
            return m_Parent.GetDatenaktualisierung_Zugangsrecht();
        }

        List<CDatenaktualisierung_VerbindungstestBase> GetDatenaktualisierung_Verbindungstest()
        {
            return m_Parent.GetDatenaktualisierung_Verbindungstest();
        }

        /// <summary>
        /// Returns the first test with status Abgeschlossen, or null when none has reached it.
        /// </summary>
        protected virtual CDatenaktualisierung_VerbindungstestBase HabeErfolgreichenVerbindungstest(List<CDatenaktualisierung_VerbindungstestBase> VerbindungsTestArray)
        {
            foreach (var VerbindungsTest in VerbindungsTestArray)
            {
                if (VerbindungsTest.IstErfolgreich())
                {
                    return VerbindungsTest;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first test that still waits or runs, or null. CanStartTaskNow reads null as
        /// meaning every connection test has ended.
        /// </summary>
        CDatenaktualisierung_VerbindungstestBase HabeLaufendenVerbindungstest(List<CDatenaktualisierung_VerbindungstestBase> VerbindungsTestArray)
        {
            foreach (var VerbindungsTest in VerbindungsTestArray)
            {
                if (VerbindungsTest.IstRunningOderWartestellung())
                {
                    return VerbindungsTest;
                }
            }
            return null;
        }

        public void RemoveExclusiveLock()
        {
            m_strDocumentLockObject = null;
        }

        /// <summary>
        /// Sets the message and status without taking the label lock; StarteTask calls it while
        /// already holding that lock. OnStatusChanged then runs inside whatever lock the caller
        /// holds.
        /// </summary>
        public void SetTaskStatusNow_NoLock(T_DatenaktualisierungStatus Status, string Fehlermeldung)
        {
            this.m_LastMessage = Fehlermeldung;
            m_CurStatus.SetTaskStatusNow(Status);
            this.OnStatusChanged();
        }

        /// <summary>
        /// Wraps the no-lock variant in the label lock.
        /// </summary>
        public void SetTaskStatusNow(T_DatenaktualisierungStatus Status, string Fehlermeldung)
        {
            using (var TryLock1 = new TryLock(m_LockVerwaltungBase, this.GetBezeichnung()))
            {
                SetTaskStatusNow_NoLock(Status, Fehlermeldung);
            }
        }

        /// <summary>
        /// Stores nothing locally. The parent step receives the update, the new status and the
        /// message together as one CTaskNewStatusInfo.
        /// </summary>
        public virtual void OnNewStatus(T_DatenaktualisierungStatus Status, string Fehlermeldung)
        {
            m_Parent.OnNewStatus(new CTaskNewStatusInfo(this, Status, Fehlermeldung));
        }

        protected virtual void OnStatusChanged()
        {
        }

        /// <summary>
        /// The base returns null; CDatenaktualisierung overrides this to return a new typed task.
        /// </summary>
        public virtual CDownloadTaskWebServer CreateDownloadTaskWebServer()
        {
            return null;
        }
    }
}
