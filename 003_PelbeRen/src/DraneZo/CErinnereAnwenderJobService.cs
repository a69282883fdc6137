using Android.App;
using Android.App.Job;
using ObbeNex;
using PlattformSpecific.Android;

namespace DraneZo
{
	/// <summary>
	/// Job scheduled for the time of the next appointment reminder: it notifies the due reminders
	/// and schedules the next one (CSpecialFeatures.UpdateErinnerungen).
	/// </summary>
	[Service(Enabled = true, Exported = true, Permission = "android.permission.BIND_JOB_SERVICE")]
	public class CErinnereAnwenderJobService : JobService
	{
		public override bool OnStartJob(JobParameters @params)
		{
			Task.Run(async () =>
			{
				try
				{
					CGlobalContextVerwaltung_Android.AddContext(this);
					await PelbeRen.SpecialFeatures.CSpecialFeatures.UpdateErinnerungen();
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
