using Android.Content;
using Android.OS;
using Microsoft.Maui;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// Main activity of the apps: registers itself as the last context and updates the background
	/// jobs on create.
	/// </summary>
	public class AndroidMainActivity : MauiAppCompatActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			CGlobalContextVerwaltung_Android.AddActivity(this);
			base.OnCreate(savedInstanceState);
			UpdateJobs();
		}

		/// <summary>
		/// SingleTop: a new start intent reaches the running activity here and replaces its intent.
		/// </summary>
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			Intent = intent;
		}

		protected override void OnResume()
		{
			base.OnResume();
			CGlobalContextVerwaltung_Android.AddActivity(this);
		}

		protected override void OnDestroy()
		{
			CGlobalContextVerwaltung_Android.RemoveActivity(this);
			base.OnDestroy();
		}

		/// <summary>
		/// Schedules or cancels the app's background jobs to match its settings.
		/// </summary>
		public void UpdateJobs()
		{
			OnUpdateJobs();
		}

		/// <summary>
		/// The app's main activity schedules its jobs here; apps without jobs keep the empty default.
		/// </summary>
		protected virtual void OnUpdateJobs()
		{
		}
	}
}
