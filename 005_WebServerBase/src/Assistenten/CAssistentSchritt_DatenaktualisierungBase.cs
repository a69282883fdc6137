/*
 * Runs a wizard step that drives a list of data updates in the background and shows their
 * progress. A subclass fills the list once in BuildAktualisierungen. StartWatchDog then launches a
 * loop that repeats every 250 ms. Each pass applies the status reports queued by OnNewStatus, asks
 * each update to start, recounts the states into m_CountTasksInfo, and refreshes the hint label,
 * the cancel button and the optional detail list on the main thread. m_Aktualisierungen is shared
 * between the UI thread and the loop, so every pass over it takes a lock on that list. The loop
 * ends on cancellation, or closes the step once every update may be hidden.
 */
using ObbeNex.AssistentBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObbeNex.Base;
using ObbeNex.Controls;
using WebServerBase.Datenaktualisierung;
using ObbeNex.Download;
using Microsoft.Maui.Networking;
using System.Threading;

namespace WebServerBase.Assistenten
{
public abstract class CAssistentSchritt_DatenaktualisierungBase : CAssistentSchritt
{
  /// <summary>
  /// Created unstarted by StartWatchDog and cleared by CancelWatchDog, so a null value means the
  /// next StartWatchDog creates a fresh loop.
  /// </summary>
  private Task m_TaskWatchDog;
  private CancellationTokenSource m_WatchDog_CancellationTokenSource;

  private CStartButton m_btnCancel;
  private CStartButton m_btnDetails;
  private CLabel m_ShortHinweisLabel;
  private CProgressControl m_ProgressControl;

  public bool m_bResetAll = false;
  public bool m_bIgnoreMeteredOderAusgeschaltet = false;

  /// <summary>
  /// Order matters: CanStartTaskNow compares positions in this list, and InsertAfter places
  /// generated updates right behind their source.
  /// </summary>
  protected List<CDatenaktualisierungBase> m_Aktualisierungen = new List<CDatenaktualisierungBase>();
  private List<CAktualisierungInfoZeile> m_InfoZeilen = new List<CAktualisierungInfoZeile>();

  /// <summary>
  /// Filled by OnNewStatus from any thread and drained by each watchdog pass, so reports are
  /// applied in arrival order on the loop's thread.
  /// </summary>
  private List<CTaskNewStatusInfo> m_TaskNewStatusInfoArray = new List<CTaskNewStatusInfo>();

  protected CountTasksInfo m_CountTasksInfo = new CountTasksInfo();

  protected MFListView<CAktualisierungInfoZeile> m_ListView;

  private const string m_strDetailsAnzeigen = "Details anzeigen";
  private const string m_strDetailsVerbergen = "Details verbergen";

  private int m_StatusModified = 0;

  /// <summary>
  /// Updates that hold back every update placed after them in m_Aktualisierungen while they are
  /// running or waiting; see CanStartTaskNow.
  /// </summary>
  public List<CDatenaktualisierungBase> m_WaitForDatenaktualisierungen = new List<CDatenaktualisierungBase>();

  public CAssistentSchritt_DatenaktualisierungBase(CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung)
  {
    // Resets the shared download byte counter, so the "übertragen" figure counts only from this
    // step's creation.
    CDownloadImmediate.ResetLengthContentDatenDownload();
  }

  public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
  {
    m_ShortHinweisLabel = CCommon.CreateTextLabel("");
    m_ShortHinweisLabel.Margin = new Microsoft.Maui.Thickness(0, 10, 0, 10);
    Parent.Add(m_ShortHinweisLabel);

    m_btnDetails = new CStartButton(m_strDetailsAnzeigen, OnClicked_BtnDetailsToggle);
    Parent.Add(m_btnDetails.GetMainView());

    m_ListView = new MFListView<CAktualisierungInfoZeile>()
    {
      HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
      VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
      BackgroundColor = MFColors.m_ColorWindowBackground
    };
    m_ListView.HasUnevenRows = false;
    // Rows are fixed at 1.5 times the control font size; for a 14-point font, (int)21.0 gives 21.
    m_ListView.RowHeight = (int)(1.5 * CCommon.DefaultCtrlFontSize);
    m_ListView.ItemTemplate = () => { return CSimpleListEntry.CreateDataTemplate(); };
    m_ListView.IsVisible = false;
    Parent.Add(m_ListView);

    m_ProgressControl = new CProgressControl(false, "Bitte warten...");
    Parent.Add(m_ProgressControl.GetMainView());

    m_btnCancel = new CStartButton("Abbrechen", OnClicked_BtnCancel);
    Parent.Add(m_btnCancel.GetMainView());

    Parent.Add(new CBoxView() { Color = Microsoft.Maui.Graphics.Colors.Transparent, HeightRequest = CCommon.DefaultCtrlFontSize });
  }

  /// <summary>
  /// Cancels only the updates still running or waiting, then stops the watchdog, so status counts
  /// stop refreshing after a cancel.
  /// </summary>
  public void DoCancelNow()
  {
    lock (m_Aktualisierungen)
    {
      foreach (var Aktualisierung in m_Aktualisierungen)
      {
        if (Aktualisierung.IstRunningOderWartestellung())
          Aktualisierung.DoCancelNow();
      }
    }
    CancelWatchDog();
  }

  protected virtual void OnClicked_BtnCancel()
  {
    DoCancelNow();
  }

  /// <summary>
  /// Returns true for an empty list, because no update can fail the check.
  /// </summary>
  protected bool AllesErfolgreich()
  {
    lock (m_Aktualisierungen)
    {
      foreach (var Aktualisierung in m_Aktualisierungen)
      {
        if (!Aktualisierung.IstErfolgreich())
          return false;
      }
    }
    return true;
  }

  public event EventHandler<CountTasksInfo> m_OnCountRunningTasksChanged;

  /// <summary>
  /// Raises the public event on every pass. Visibility changes only when the state differs from the
  /// current one. For example, CountRunning 0 and CountWartend 2 give true, and both controls are
  /// shown via the main thread.
  /// </summary>
  private void OnCountRunningTasksChanged(CountTasksInfo CountInfo)
  {
    m_OnCountRunningTasksChanged?.Invoke(this, CountInfo);

    bool bNewIsVisibleStateCancel = CountInfo.CountRunning > 0 || CountInfo.CountWartend > 0;
    if (m_ProgressControl != null && m_btnCancel != null && m_btnCancel.GetMainView().IsVisible != bNewIsVisibleStateCancel)
    {
      Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
      {
        m_btnCancel.GetMainView().IsVisible = bNewIsVisibleStateCancel;
        m_ProgressControl.IsVisible = bNewIsVisibleStateCancel;
      });
    }
  }

  public virtual bool CanHide(CDatenaktualisierungBase Aktualisierung)
  {
    return false;
  }

  /// <summary>
  /// Closing requires every update to be hideable. With the default CanHide returning false, only
  /// an empty list allows closing.
  /// </summary>
  protected virtual bool CanCloseDatenaktualisierung()
  {
    lock (m_Aktualisierungen)
    {
      foreach (var Aktualisierung in m_Aktualisierungen)
      {
        if (!CanHide(Aktualisierung))
          return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Once a connection test reports Abgeschlossen, every other connection test is cancelled. Every
  /// remaining update takes its URL data from the test that finished.
  /// </summary>
  protected virtual void OnVerbindungstestNewStatus(CDatenaktualisierung_VerbindungstestBase Verbindungstest)
  {
    if (Verbindungstest.m_Status == T_DatenaktualisierungStatus.Abgeschlossen)
    {
      lock (m_Aktualisierungen)
      {
        foreach (var Aktualisierung in m_Aktualisierungen)
        {
          if (Aktualisierung != Verbindungstest)
          {
            if (Aktualisierung is CDatenaktualisierung_VerbindungstestBase)
              Aktualisierung.DoCancelNow();
            else
              Aktualisierung.SetUrlData(Verbindungstest);
          }
        }
      }
    }
  }

  /// <summary>
  /// Only queues the report. The status is applied later by the watchdog loop through
  /// SetTaskStatusNow.
  /// </summary>
  public void OnNewStatus(CTaskNewStatusInfo TaskNewStatusInfo)
  {
    lock (m_TaskNewStatusInfoArray)
    {
      m_TaskNewStatusInfoArray.Add(TaskNewStatusInfo);
    }
    Interlocked.Exchange(ref m_StatusModified, 1);
  }

  /// <summary>
  /// Only updates that cannot be hidden add detail rows, in list order.
  /// </summary>
  private void AddInfoZeilen(List<CAktualisierungInfoZeile> infoZeilen)
  {
    lock (m_Aktualisierungen)
    {
      foreach (var Aktualisierung in m_Aktualisierungen)
      {
        if (!CanHide(Aktualisierung))
          Aktualisierung.AddInfoZeilen(infoZeilen);
      }
    }
  }

  /// <summary>
  /// Order-sensitive comparison: the same rows in a different order count as unequal and trigger a
  /// refresh.
  /// </summary>
  private bool InfoZeilenEqual(List<CAktualisierungInfoZeile> InfoZeilen1, List<CAktualisierungInfoZeile> InfoZeilen2)
  {
    if (InfoZeilen1.Count != InfoZeilen2.Count)
      return false;

    for (int iIndex = 0; iIndex < InfoZeilen1.Count; iIndex++)
    {
      CAktualisierungInfoZeile InfoZeile1 = InfoZeilen1[iIndex];
      CAktualisierungInfoZeile InfoZeile2 = InfoZeilen2[iIndex];
      if (!InfoZeile1.IsEqual(InfoZeile2))
        return false;
    }
    return true;
  }

  protected virtual void OnCloseDatenaktualisierung()
  {
    // Handled on the main thread by the parent page with button index -1.
    if (m_Parent != null)
    {
      Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
      {
        m_Parent.OnButtonClicked(-1);
      });
    }
  }

  public int CountAktualisierungen { get { return m_Aktualisierungen.Count; } }

  protected abstract void BuildAktualisierungen(List<CDatenaktualisierungBase> Array);

  /// <summary>
  /// The list is built only while it is empty. Re-entering the page reuses the existing updates,
  /// but the watchdog is restarted if it was cancelled.
  /// </summary>
  protected void BuildAktualisierungen()
  {
    if (m_Aktualisierungen.Count == 0) // only for the first call 
    {
      lock (m_Aktualisierungen)
      {
        BuildAktualisierungen(m_Aktualisierungen);
      }
    }
    StartWatchDog();
  }

  protected void StarteTasks()
  {
    BuildAktualisierungen();
  }

  public override void OnReEnter()
  {
    StarteTasks();
    base.OnReEnter();
  }

  public override void OnFirstEnterPage()
  {
    StarteTasks();
    base.OnFirstEnterPage();
  }

  public override Task<CSuccessResult> OnLeaveBackward() // when leaving the page
  {
    OnClicked_BtnCancel();
    return base.OnLeaveBackward();
  }

  public virtual CDatenaktualisierungBase GetDatenaktualisierung_Zugangsrecht()
  {
    return null;
  }

  public virtual List<CDatenaktualisierung_VerbindungstestBase> GetDatenaktualisierung_Verbindungstest()
  {
    return null;
  }
  /// <summary>
  /// Blocks an update when a waited-for update sits earlier in the list and is still running or
  /// waiting. For example, with list [A, B, C] and A in the wait list, C (index 2 &gt; 0) is held
  /// back while A runs, but A itself (0 &gt; 0 is false) is not.
  /// </summary>
  public virtual bool CanStartTaskNow(CDatenaktualisierungBase Aktualisierung)
  {
    foreach (var WaitFor in m_WaitForDatenaktualisierungen)
    {
      int iThis;
      int iWaitFor;
      lock (m_Aktualisierungen)
      {
        iWaitFor = m_Aktualisierungen.IndexOf(WaitFor);
        iThis = m_Aktualisierungen.IndexOf(Aktualisierung);
      }
      if (iThis>iWaitFor && WaitFor.IstRunningOderWartestellung())
        return false;
    }
    return true;
  }

  public virtual bool MitZugangsrecht()
  {
    return true;
  }

  public virtual bool IsForeground()
  {
    return true;
  }

  /// <summary>
  /// Iterates the list returned by GetDatenaktualisierung_Verbindungstest; true as soon as any of
  /// its tests succeeded.
  /// </summary>
  private bool HabeErfolgreichenVerbindungstest()
  {
    foreach (var Datenaktualisierung in GetDatenaktualisierung_Verbindungstest())
    {
      if (Datenaktualisierung.IstErfolgreich())
        return true;
    }
    return false;
  }

  string LastHinweisText;

  /// <summary>
  /// While anything is running or waiting, shows the counts and the transferred bytes. Afterwards
  /// it shows either success, an error count (if a connection test succeeded), or a server
  /// connection failure. Counts of skipped metered or switched-off updates are appended.
  /// </summary>
  private void UpdateShortHinweisLabel(CountTasksInfo CountTasksInfo)
  {
    string Hinweis;

    if (CountTasksInfo.CountRunning + CountTasksInfo.CountWartend > 0)
    {
      long lByteCounter = CDownloadImmediate.GetLengthContentDatenDownload();
      Hinweis = $"laufende Prozesse: {CountTasksInfo.CountRunning}\nwartende Prozesse: {CountTasksInfo.CountWartend}\nübertragen: {CFileHelper.GetFileSizeText(lByteCounter)}";
    }
    else
    {
      if (CountTasksInfo.CountFehler > 0)
      {
        if (HabeErfolgreichenVerbindungstest())
          Hinweis = $"Beendet. Prozesse mit Fehlern: {CountTasksInfo.CountFehler}";
        else
          Hinweis = "Verbindung zum Server fehlgeschlagen.";
      }
      else
        Hinweis = "erfolgreich beendet.";

      if (CountTasksInfo.CountMetered > 0 || CountTasksInfo.CountAusgeschaltet>0)
      {
        Hinweis += $"\nProzesse nicht ausgeführt da";
        if (CountTasksInfo.CountMetered>0)
          Hinweis += $"\nkostenpflichtige Verbindung: {CountTasksInfo.CountMetered}";
        if (CountTasksInfo.CountAusgeschaltet>0)
          Hinweis += $"\ngenerell ausgeschaltet: {CountTasksInfo.CountAusgeschaltet}";
      }
    }

    // The label is only written through the main thread.
    if (string.IsNullOrEmpty(LastHinweisText) || !LastHinweisText.Equals(Hinweis))
    {
      Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
      {
        m_ShortHinweisLabel.Text = Hinweis;
      });
    }
  }

  /// <summary>
  /// Each pass runs these steps in order: apply queued statuses, count running updates, let each
  /// update try to start, recount the summary, update the UI, check for closing, and wait 250 ms.
  /// Cancelling the token makes ThrowIfCancellationRequested or the Wait throw, and the catch ends
  /// the loop quietly.
  /// </summary>
  private void WatchDog()
  {
    try
    {
      while (true)
      {
        m_WatchDog_CancellationTokenSource.Token.ThrowIfCancellationRequested();

        // Copies and clears the queue under its lock, so OnNewStatus can keep adding while this
        // pass works through the snapshot.
        List<CTaskNewStatusInfo> InfoArray = new List<CTaskNewStatusInfo>();
        lock (m_TaskNewStatusInfoArray)
        {
          InfoArray.AddRange(m_TaskNewStatusInfoArray);
          m_TaskNewStatusInfoArray.Clear();
        }
        foreach (var InfoEntry in InfoArray)
        {
          InfoEntry.SetTaskStatusNow();
          if (InfoEntry.m_DatenaktualisierungTask is CDatenaktualisierung_VerbindungstestBase)
          {
            OnVerbindungstestNewStatus(InfoEntry.m_DatenaktualisierungTask as CDatenaktualisierung_VerbindungstestBase);
          }
        }

        int iCountRunning = 0;
        lock (m_Aktualisierungen)
        {
          foreach (var Aktualisierung in m_Aktualisierungen)
          {
            if (Aktualisierung.m_Status == T_DatenaktualisierungStatus.InArbeit)
              iCountRunning++;
          }
        }
        // iCountRunning is raised whenever a StarteTask call moves an update into InArbeit, so
        // later updates in the same pass see the starts made just before them.
        lock (m_Aktualisierungen)
        {
          foreach (var Aktualisierung in m_Aktualisierungen)
          {
            m_WatchDog_CancellationTokenSource.Token.ThrowIfCancellationRequested();
            T_DatenaktualisierungStatus OldStatus = Aktualisierung.m_Status;
            Aktualisierung.StarteTask(iCountRunning);
            if (OldStatus != T_DatenaktualisierungStatus.InArbeit && Aktualisierung.m_Status == T_DatenaktualisierungStatus.InArbeit)
              iCountRunning++;
          }
        }

        // The counters are reset before each recount, so the summary always reflects only the
        // current pass.
        m_CountTasksInfo.Reset();

        bool bHabeErfolgreichenVerbindungstest = HabeErfolgreichenVerbindungstest();
        lock (m_Aktualisierungen)
        {
          foreach (var Aktualisierung in m_Aktualisierungen) // all datenaktualisierungen in list
          {
            bool bCanHide = CanHide(Aktualisierung);
            switch (Aktualisierung.m_Status)
            {
              case T_DatenaktualisierungStatus.InArbeit:
                m_CountTasksInfo.CountRunning++;
                break;

              case T_DatenaktualisierungStatus.WarteAufStart:
                m_CountTasksInfo.CountWartend++;
                break;

              case T_DatenaktualisierungStatus.BeendetDaMetered:
                if (!bCanHide)
                  m_CountTasksInfo.CountMetered++;
                break;

              case T_DatenaktualisierungStatus.BeendetDaAusgeschaltet:
                if (!bCanHide)
                  m_CountTasksInfo.CountAusgeschaltet++;
                break;

              case T_DatenaktualisierungStatus.Fehler:
                if (!bCanHide && (!bHabeErfolgreichenVerbindungstest || !(Aktualisierung is CDatenaktualisierung_VerbindungstestBase))) // fehlerhafte nicht zeigen wenn wenigstens auf ein ziel zugegriffen werden kann
                  m_CountTasksInfo.CountFehler++;
                break;

              default:
                break;
            }
          }
        }

        OnCountRunningTasksChanged(m_CountTasksInfo);
        if (IsForeground())
        {
          UpdateShortHinweisLabel(m_CountTasksInfo);

          // Detail rows are rebuilt only while the list is shown. They are swapped on the main
          // thread only when they differ from the rows shown last.
          if (m_ListView.IsVisible)
          {
            List<CAktualisierungInfoZeile> InfoZeilen = new List<CAktualisierungInfoZeile>();
            AddInfoZeilen(InfoZeilen);
            if (!InfoZeilenEqual(m_InfoZeilen, InfoZeilen))
            {
              Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
              {
                m_InfoZeilen = InfoZeilen;
                m_ListView.ItemsSource = InfoZeilen;
              });
            }
          }
        }

        // Closes once every update can be hidden and the step is either without a parent or the
        // parent's current step is 0. The loop then returns instead of waiting.
        if (CanCloseDatenaktualisierung())
        {
          if (m_Parent == null || m_Parent.m_CurrentSchritt == 0)
          {
            CancelWatchDog();
            OnCloseDatenaktualisierung();
            return;
          }
        }

        Task.Delay(250).Wait(m_WatchDog_CancellationTokenSource.Token);
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Does nothing while a loop task exists. The task is started 250 ms later by a one-shot timer
  /// (the callback returns false).
  /// </summary>
  private void StartWatchDog() // muss im foreground ausgefuehrt werden
  {
    if (m_TaskWatchDog == null)
    {
      m_WatchDog_CancellationTokenSource = new CancellationTokenSource();
      m_TaskWatchDog = new Task(WatchDog, m_WatchDog_CancellationTokenSource.Token);
      // Local copies bind the timer callback to this task and token source, so a later
      // CancelWatchDog that clears the fields still stops this exact start.
      Task TaskWatchDog = m_TaskWatchDog;
      CancellationTokenSource TokenSource = m_WatchDog_CancellationTokenSource;
      Microsoft.Maui.Controls.Device.StartTimer(TimeSpan.FromMilliseconds(250), () => // braucht foreground, based on device time NOT THREAD SAFE
      {
        if (!TokenSource.IsCancellationRequested)
          TaskWatchDog.Start();
        return false;
      });
    }
  }

  private void CancelWatchDog()
  {
    if (m_WatchDog_CancellationTokenSource != null)
      m_WatchDog_CancellationTokenSource.Cancel();
    m_TaskWatchDog = null;
  }


  /// <summary>
  /// Rows are filled before the list becomes visible. The button text then offers the opposite
  /// action.
  /// </summary>
  private void OnClicked_BtnDetailsToggle()
  {
    bool bDetailVisible = m_ListView.IsVisible;
    if (!bDetailVisible)
    {
      List<CAktualisierungInfoZeile> InfoZeilen = new List<CAktualisierungInfoZeile>();
      AddInfoZeilen(InfoZeilen);
      m_InfoZeilen = InfoZeilen;
      m_ListView.ItemsSource = InfoZeilen;
    }

    this.m_ListView.IsVisible = !bDetailVisible;
    m_btnDetails.m_Bezeichnung = bDetailVisible ? m_strDetailsAnzeigen : m_strDetailsVerbergen;
  }

  /// <summary>
  /// The new update takes its URL data from the anchor and is recorded in the anchor's generated
  /// list. It is placed directly after the anchor, or at the end if the anchor is not in the list.
  /// </summary>
  public void InsertAfter(CDatenaktualisierungBase Insert, CDatenaktualisierungBase InsertAfter)
  {
    Insert.SetUrlData(InsertAfter);
    InsertAfter.m_NewlyGeneratedDatenaktualisierungen.Add(Insert);
    lock (m_Aktualisierungen)
    {
      int i = m_Aktualisierungen.IndexOf(InsertAfter);
      ObbeNex.CObject.ASSERT(i >= 0);
      if (i >= 0)
        m_Aktualisierungen.Insert(i + 1, Insert);
      else
        m_Aktualisierungen.Add(Insert);
    }
  }
}
}
