/*
 * Schedules or cancels the periodic background update in WorkManager under one unique name, which
 * is also used as its tag. Every call first cancels any JobScheduler job with id 1.
 */
using Android.App.Job;
using AndroidX.Work;
using FenveLio.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Android;
using System;
using WebServerBase.Assistenten;
using WebServerBase.WebServerDataXml;
using WebServerBase.Zugangsdaten;

namespace FenveLio.Android
{
    public static class CJob_DatenaktualisierungHintergrund_FenveLio
    {
        static void CancelOldJobScheduler()
        {
            if (CGlobalContextVerwaltung_Android.GetLastContext()?.GetSystemService("jobscheduler") is global::Android.App.Job.JobScheduler jobScheduler)
            {
                jobScheduler.Cancel(1);
            }
        }

        public static void UpdateJob<T>(int MinutenPeriodischeAktualisierung, string strWorkTagName) where T : AktualisierungImHintergrundServiceBase
        {
            // In mobile converter connection mode the interval is set to 0, which sends the call
            // into the cancel branch below.
            if (CZugangsdaten.IstVerbindungsTypMobilKonverter)
            {
                MinutenPeriodischeAktualisierung = 0;
            }

            CancelOldJobScheduler();

            if (MinutenPeriodischeAktualisierung > 0)
            {
                var workBuilder = new PeriodicWorkRequest.Builder(typeof(T),TimeSpan.FromMinutes( MinutenPeriodischeAktualisierung));
                workBuilder.AddTag(strWorkTagName);
                var workRequest = workBuilder.Build();
                // The Update policy changes an existing periodic work with the same name instead
                // of adding a second one. For example, 30 minutes yields one entry that repeats
                // every 30 minutes.
                WorkManager.Instance.EnqueueUniquePeriodicWork(strWorkTagName, ExistingPeriodicWorkPolicy.Update, workRequest);
            }
            else
            {
                WorkManager.Instance.CancelAllWorkByTag(strWorkTagName);
            }
        }
    }
}
