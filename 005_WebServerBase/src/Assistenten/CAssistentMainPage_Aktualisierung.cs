/*
 * A wizard page that runs one data-update step and hides its navigation buttons while that step
 * works. A factory creates the step with this page as its parent. SetDatenaktualisierung then
 * passes the reset and metered/off flags to the step, subscribes to its running-task count and
 * adds it to the page's step list. The back button comes back only when no task is running.
 * Stopping the application cancels the step before the base shutdown runs.
 */
using ObbeNex.AssistentBase;
using ObbeNex.DocView;
using Microsoft.Maui.Controls;
using PlattformSpecific;
using System.Collections.Generic;
using System.Threading.Tasks;
using WebServerBase.Zugangsdaten;

namespace WebServerBase.Assistenten
{
    public class CAssistentMainPage_Aktualisierung : CAssistentMainPage
    {
        public delegate CAssistentSchritt_Datenaktualisierung T_CreateDatenaktualisierung(CAssistentMainPage_Aktualisierung Parent);

        protected CAssistentSchritt_Datenaktualisierung m_Datenaktualisierung;

        /// <summary>
        /// The factory receives this page so the step can refer to its parent. With a null factory
        /// no step is added here, and a derived page can add one later through the protected
        /// SetDatenaktualisierung.
        /// </summary>
        public CAssistentMainPage_Aktualisierung(T_CreateDatenaktualisierung CreateDatenaktualisierung, bool bResetAll, bool bIgnoreMeteredOderAusgeschaltet)
        {
            if (CreateDatenaktualisierung != null)
            {
                SetDatenaktualisierung(CreateDatenaktualisierung(this), bResetAll, bIgnoreMeteredOderAusgeschaltet);
            }
            m_ButtonLast.IsVisible = false;
            m_ButtonNext.IsVisible = false;
        }

        protected void SetDatenaktualisierung(CAssistentSchritt_Datenaktualisierung Datenaktualisierung, bool bResetAll, bool bIgnoreMeteredOderAusgeschaltet)
        {
            m_Datenaktualisierung = Datenaktualisierung;
            m_Datenaktualisierung.m_bResetAll = bResetAll;
            m_Datenaktualisierung.m_bIgnoreMeteredOderAusgeschaltet = bIgnoreMeteredOderAusgeschaltet;
            // Every change in the step's task count re-evaluates the back button, which is how
            // that button reappears after the work ends.
            m_Datenaktualisierung.m_OnCountRunningTasksChanged += (o, CountInfo) => OnCountRunningTasksChanged(CountInfo);
            m_Schritte.Add(m_Datenaktualisierung);
        }

        private void OnCountRunningTasksChanged(CountTasksInfo CountInfo)
        {
            // Posts the change to the main thread, so the button and layout updates run on the UI
            // thread whichever thread raises the event.
            Device.BeginInvokeOnMainThread(() =>
            {
                // For example, CountRunning 2 keeps the button hidden, and CountRunning 0 shows
                // it.
                m_ButtonLast.IsVisible = CountInfo.CountRunning == 0;
                UpdateLayout();
            });
        }

        public override void OnStopApplicationNow()
        {
            // The running update is cancelled before the base shutdown continues.
            m_Datenaktualisierung.DoCancelNow();
            base.OnStopApplicationNow();
        }

        public virtual void GetHandlungsanweisungSyncMitPCMobilKonverter(List<string> Anweisungen)
        {
            Anweisungen.Add("Starten Sie am PC den MF MobilKonverter");
            Anweisungen.Add("und wählen Sie \"Starte Datenabgleich\".");
        }

        protected override Task<bool> BehandleMultiUserLogin()
        {
            // Completes at once with false, so no multi-user handling takes place on this page.
            return Task.FromResult<bool>(false);
        }


    }
}
