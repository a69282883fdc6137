/*
 * A wizard step that runs one connection test with the credentials entered on the parent page.
 * Leaving the step is allowed only after that test succeeds. Otherwise CanLeave reports
 * m_CurrentResult, which starts as "not yet finished" and becomes "cancelled" once the user
 * cancels. The step is shown only for the WebServer connection type. On re-entry the test is reset
 * to waiting so the inherited watchdog loop starts it again.
 */
using ObbeNex.AssistentBase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WebServerBase.Datenaktualisierung;
using ObbeNex.Base;

namespace WebServerBase.Assistenten
{
public class CAssistentSchritt_Verbindungstest : CAssistentSchritt_DatenaktualisierungBase
{
  private CAssistentMainPage_Zugangsdaten m_PageZugangsdaten;
  private CDatenaktualisierung_VerbindungstestMitNeuenZugangsdaten m_Verbindungstest;
  /// <summary>
  /// Used by CanLeave whenever the test is missing or has not succeeded.
  /// </summary>
  private CSuccessResult m_CurrentResult = CSuccessResult.Fehler("Verbindungstest noch nicht abgeschlossen");

  public CAssistentSchritt_Verbindungstest(CAssistentMainPage_Zugangsdaten _Parent) : base(_Parent, "Verbindungstest")
  {
    m_PageZugangsdaten = _Parent;
  }

  public override Task OnCannotLeave(string Fehlermeldung)
  {
    // Appends the reason why leaving is blocked to the base message.
    return base.OnCannotLeave(Fehlermeldung + "\n\nEin erfolgreicher Verbindungstest ist notwendig zum Beenden des Assistenten.");
  }

  public override Task<CSuccessResult> CanLeave()
  {
    if (m_Verbindungstest != null && m_Verbindungstest.IstErfolgreich())
      return Task.FromResult(CSuccessResult.OK());
    return Task.FromResult(m_CurrentResult);
  }

  protected override void OnClicked_BtnCancel()
  {
    base.OnClicked_BtnCancel();
    // Set after the base cancel, so a later CanLeave reports the cancellation unless the test had
    // already succeeded.
    m_CurrentResult = CSuccessResult.Fehler("Verbindungstest wurde abgebrochen");
  }

  protected override void BuildAktualisierungen(List<CDatenaktualisierungBase> Array)
  {
    Array.Add(m_Verbindungstest = new CDatenaktualisierung_VerbindungstestMitNeuenZugangsdaten(m_PageZugangsdaten, this));
  }

  public override List<CDatenaktualisierung_VerbindungstestBase> GetDatenaktualisierung_Verbindungstest()
  {
    return new List<CDatenaktualisierung_VerbindungstestBase>() { m_Verbindungstest };
  }

  public override bool IsVisible()
  {
    return m_PageZugangsdaten.m_Type.m_TypeEingabe.m_Typ== Zugangsdaten.T_VerbindungsTyp.WebServer;
  }

  /// <summary>
  /// Each update is reset to WarteAufStart before the base re-entry. The base reuses the existing
  /// list, so resetting the statuses is what lets the test run again.
  /// </summary>
  public override void OnReEnter()
  {
    foreach (var Datenaktualisierung in m_Aktualisierungen)
    {
      Datenaktualisierung.SetTaskStatusNow(T_DatenaktualisierungStatus.WarteAufStart, "");
    }
    base.OnReEnter();
  }
}
}
