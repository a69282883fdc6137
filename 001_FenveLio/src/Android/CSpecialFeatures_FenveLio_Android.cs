/*
 * Android special-features implementation: widget updates do nothing, background updates are
 * reported as available, and rescheduling jobs is left to the main activity.
 */
using Android.Content;
using FenveLio;
using FenveLio.Datenaktualisierung;
using FenveLio.SpecialFeatures;
using ObbeNex.Base;
using ObbeNex.Download;
using PlattformSpecific.Android;
using System.Net.Http;

namespace FenveLio.Android
{
    public class CSpecialFeatures_FenveLio_Android : ISpecialFeaturesBase
    {
        public virtual void UpdateWidgets(IDatenaktualisierungBase Datenaktualisierung)
        {
        }

        public void UpdateBackgroundJobs()
        {
            var context = CGlobalContextVerwaltung_Android.GetLastContext();
            if (context == null)
            {
                return;
            }

            // Jobs are rescheduled only when the last known context is the main activity; any
            // other context leaves them unchanged.
            if (context is AndroidMainActivity mainActivity)
            {
                mainActivity.UpdateJobs();
            }
        }

        public bool HasAktualisierungImHintergrund()
        {
            return true;
        }

    }
}
