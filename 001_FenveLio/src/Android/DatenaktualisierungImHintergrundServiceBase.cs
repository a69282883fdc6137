/*
 * Base for an Android worker that runs the background data update and shows a progress
 * notification. DoWork resets the download byte counter before the base run. While the run goes
 * on, OnCountRunningTasksChanged stores the task counts and the byte count and refreshes the
 * notification, and GetNotificationInfo builds the notification text from those values. The last
 * start time is static, so all instances of every subclass in the process share it, while the
 * counts belong to a single worker instance.
 */
using AndroidX.Work;

using Java.Lang;
using PlattformSpecific.Android;
using System;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Data;
using WebServerBase.Assistenten;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugangsdaten;
using ObbeNex.Download;
using System.Runtime.CompilerServices;
using FenveLio.DownloadTask;

namespace FenveLio.Android
{
    public abstract class DatenaktualisierungImHintergrundServiceBase : AktualisierungImHintergrundServiceBase
    {
        protected abstract int GetNetworkConfigAktualisierungZeitCSpanneInMinuten();
        protected DatenaktualisierungImHintergrundServiceBase(global::Android.Content.Context context, WorkerParameters workerParameters) : base(context, workerParameters)
        {
        }

        protected override void Trace(string format, params object[] args)
        {
           CObject.TraceRelease("{0:dd.MM.yyyy} BkDatenAkt {1}", System.DateTime.Now, string.Format(format, args));
        }

 
        private int m_CountRunningTasks;
        private int m_CountWartendeTasks;
        private long m_LastLengthContentDatenDownload = 0;
        static DateTime? m_LastStartZeit = null;

        public void OnCountRunningTasksChanged(WebServerBase.Assistenten.CountTasksInfo CountInfo)
        {
            // The counts are written atomically here and read atomically through
            // Interlocked.Add(ref x, 0) in GetNotificationInfo.
            System.Threading.Interlocked.Exchange(ref m_CountRunningTasks, CountInfo.CountRunning);
            System.Threading.Interlocked.Exchange(ref m_CountWartendeTasks, CountInfo.CountWartend); 

            m_LastLengthContentDatenDownload = ObbeNex.Download.CDownloadImmediate.GetLengthContentDatenDownload();

            ShowOrUpdateNotification();
        }

        public override AndroidX.Work.ListenableWorker.Result DoWork()
        {
            // Resetting the counter first makes the byte figure in the notification count only
            // this run.
            ObbeNex.Download.CDownloadImmediate.ResetLengthContentDatenDownload();

            return base.DoWork();
        }

        protected override int GetSekundenPeriodischeAktualisierung()
        {
            // Converts the configured minutes to seconds; for example, 15 minutes gives 900.
            return 60 * GetNetworkConfigAktualisierungZeitCSpanneInMinuten();
        }

        protected override DateTime? GetLastStartZeit()
        {
            return m_LastStartZeit;
        }

        protected override void SetLastStartZeit(DateTime? NewValue)
        {
            m_LastStartZeit = NewValue;
        }

        protected override bool NeedToNotifyUser()
        {
            return true;
        }

        protected override void GetNotificationInfo(out string Title, out string Content)
        {
            Title = "MF Datenaktualisierung";
            var CountRunningTasks = System.Threading.Interlocked.Add(ref m_CountRunningTasks,0);
            var CountWartendeTasks = System.Threading.Interlocked.Add(ref m_CountWartendeTasks, 0);
            Content = $"{m_CurStartZeit:HH:mm} gestartet, {CountWartendeTasks} wartende {CountRunningTasks} aktive Prozesse,  {CFileHelper.GetFileSizeText(this.m_LastLengthContentDatenDownload)} übertragen";
        }


    }
}
