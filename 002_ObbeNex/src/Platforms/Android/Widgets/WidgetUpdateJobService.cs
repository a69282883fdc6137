using Android.App.Job;
using Android.Appwidget;
using Android.Content;
using ObbeNex;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Job that updates every placed instance of a widget; scheduled by the widget provider.
	/// </summary>
	public abstract class WidgetUpdateJobService : JobService
	{
		/// <summary>Job id, unique among the app's jobs.</summary>
		protected abstract int GetJobID();

		/// <summary>The widget provider whose instances the job updates.</summary>
		protected abstract ComponentName GetWidgetComponentName(Context context);

		/// <summary>Builds and publishes one widget instance.</summary>
		protected abstract void UpdateWidget(Context context, AppWidgetManager Manager, int appWidgetId);

		/// <summary>
		/// Schedules this job; a job with the same id that has not started yet is replaced.
		/// </summary>
		public void PlaneAktualisierung(Context context)
		{
			if (context?.GetSystemService(Context.JobSchedulerService) is JobScheduler Scheduler)
			{
				ComponentName Service = new ComponentName(context, Java.Lang.Class.FromType(GetType()));
				Scheduler.Schedule(new JobInfo.Builder(GetJobID(), Service).Build());
			}
		}

		/// <summary>
		/// Updates on a background thread and reports the job finished afterwards.
		/// </summary>
		public override bool OnStartJob(JobParameters @params)
		{
			Task.Run(() =>
			{
				try
				{
					CGlobalContextVerwaltung_Android.AddContext(this);
					AppWidgetManager Manager = AppWidgetManager.GetInstance(this);
					foreach (int appWidgetId in Manager.GetAppWidgetIds(GetWidgetComponentName(this)))
						UpdateWidget(this, Manager, appWidgetId);
				}
				catch (Exception ex)
				{
					CObject.TraceRelease(CObject.FlattenException(ex));
				}
				finally
				{
					JobFinished(@params, false);
				}
			});
			return true;
		}

		public override bool OnStopJob(JobParameters @params)
		{
			return false;
		}
	}
}
