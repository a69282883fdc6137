/*
 * Connects the background data-update assistant step to an Android job service. Each change in the
 * running and waiting task counts is passed on to the service. Closing the update saves the
 * data-state info and tells the service the update has finished, at most once per instance.
 */
using Android.Content;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using PlattformSpecific.Android;
using System;
using System.Threading;
using WebServerBase.Zugangsdaten;

namespace FenveLio.Android
{
    public abstract class CDatenaktualisierungImHintergrund_PelbeRenBase_Android : CAssistentSchritt_Datenaktualisierung_ImHintergrund_PelbeRenBase
    {
        private DatenaktualisierungImHintergrundServiceBase m_jobService;
        private int m_OnCloseDatenaktualisierungCalled = 0; // 0 = false, 1 = true

        public CDatenaktualisierungImHintergrund_PelbeRenBase_Android(DatenaktualisierungImHintergrundServiceBase _jobService, T_AppendAktualisierungenFct _AppendAktualisierungenFct, string _Kurzbezeichnung)
            : base(_AppendAktualisierungenFct, _Kurzbezeichnung)
        {
            m_jobService = _jobService;
            m_OnCountRunningTasksChanged += delegate (Object o, WebServerBase.Assistenten.CountTasksInfo CountInfo)
            {
                OnCountRunningTasksChanged(CountInfo);
            };
        }

        void OnCountRunningTasksChanged(WebServerBase.Assistenten.CountTasksInfo CountInfo)
        {
            m_jobService.OnCountRunningTasksChanged(CountInfo);
        }

        protected override void OnCloseDatenaktualisierung()
        {
            // Interlocked.Exchange returns the old value, so only the first close sees 0 and runs
            // the save and the finish call, even if two threads close at the same time.
            if (Interlocked.Exchange(ref m_OnCloseDatenaktualisierungCalled, 1) == 0)
            {
                CInfoUeberDatenstandBase.SaveModifiedAsync(GetInfoUeberDatenstand());

                m_jobService.OnAktualisierungFinished();
            }
        }


    }
}
