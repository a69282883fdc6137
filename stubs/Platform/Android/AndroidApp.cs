// Stand-in for Android.App: Activity, Application, Service, notifications, PendingIntent, the
// manifest attributes, and Android.App.Job (JobScheduler, JobService). Posted notifications and
// scheduled jobs are kept so that the phone host can show and run them.
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	/// <summary>The base class of an app's global state.</summary>
	public class Application : ContextWrapper
	{
		/// <summary>The process's application context (the Application the process started with).</summary>
		public static Context Context { get; private set; }
		public Application() { Context = this; }
		public virtual void OnCreate() { }
	}

	/// <summary>One screen of an app. The host drives the lifecycle calls.</summary>
	public class Activity : ContextWrapper
	{
		/// <summary>The intent that started the activity (set by the host before OnCreate).</summary>
		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnDestroy() { }
		public virtual void Finish() { IsFinishing = true; }
	}

	/// <summary>A component that runs without a screen.</summary>
	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		public virtual void OnDestroy() { }
	}

	/// <summary>How much a notification channel may interrupt.</summary>
	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

	/// <summary>A notification channel (API 26+).</summary>
	public sealed class NotificationChannel
	{
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public void SetSound(Android.Net.Uri sound, object audioAttributes) { Sound = sound; }
		public Android.Net.Uri Sound { get; private set; }
		public void EnableVibration(bool vibration) { ShouldVibrate = vibration; }
		public bool ShouldVibrate { get; private set; }
	}

	/// <summary>A notification as built by Notification.Builder.</summary>
	public sealed class Notification
	{
		public string ChannelId { get; private set; }
		public int SmallIcon { get; private set; }
		public string Title { get; private set; }
		public string Text { get; private set; }
		public bool OnlyAlertOnce { get; private set; }
		public bool Ongoing { get; private set; }

		/// <summary>Builds a notification.</summary>
		public sealed class Builder
		{
			private readonly Notification m_N = new();
			public Context Context { get; }
			public Builder(Context context, string channelId) { Context = context; m_N.ChannelId = channelId; }
			public Builder SetSmallIcon(int icon) { m_N.SmallIcon = icon; return this; }
			public Builder SetContentTitle(string title) { m_N.Title = title; return this; }
			public Builder SetContentText(string text) { m_N.Text = text; return this; }
			public Builder SetOnlyAlertOnce(bool onlyAlertOnce) { m_N.OnlyAlertOnce = onlyAlertOnce; return this; }
			public Builder SetOngoing(bool ongoing) { m_N.Ongoing = ongoing; return this; }
			public Notification Build() => (Notification)m_N.MemberwiseClone();
		}
	}

	/// <summary>Posts notifications; keeps the active ones by id.</summary>
	public sealed class NotificationManager
	{
		private readonly Dictionary<string, NotificationChannel> m_Channels = new();
		private readonly Dictionary<int, Notification> m_Active = new();

		public void CreateNotificationChannel(NotificationChannel channel) { lock (this) m_Channels[channel.Id] = channel; }
		public NotificationChannel GetNotificationChannel(string channelId) { lock (this) return m_Channels.TryGetValue(channelId, out var c) ? c : null; }

		/// <summary>Posts or replaces the notification with this id.</summary>
		public void Notify(int id, Notification notification) { lock (this) m_Active[id] = notification; }
		public void Cancel(int id) { lock (this) m_Active.Remove(id); }
		public bool AreNotificationsEnabled() => AndroidSystem.Current.AreNotificationsEnabled(null);

		/// <summary>The notifications posted and not cancelled, by id (what the status bar shows).</summary>
		public IReadOnlyDictionary<int, Notification> ActiveNotifications { get { lock (this) return new Dictionary<int, Notification>(m_Active); } }
	}

	/// <summary>Flags for PendingIntent.</summary>
	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

	/// <summary>An intent handed to another app (the launcher) to send later on this app's behalf.</summary>
	public sealed class PendingIntent
	{
		public Context Context { get; }
		public Intent Intent { get; }
		public PendingIntentFlags Flags { get; }
		private PendingIntent(Context c, Intent i, PendingIntentFlags f) { Context = c; Intent = i; Flags = f; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, new Intent(intent), flags);

		/// <summary>Starts the activity, with the fill-in extras merged in (what a tap on a widget row does).</summary>
		public void Send(Context context, Intent fillIn)
		{
			Intent i = new Intent(Intent);
			if (fillIn != null)
				i.FillIn(fillIn, 0);
			Context.StartActivity(i);
		}
	}

	/// <summary>Manifest entry of the application class.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Name { get; set; }
	}

	/// <summary>Manifest entry of an activity.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Theme { get; set; }
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public bool Exported { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	/// <summary>Manifest entry of a service.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Permission { get; set; }
		public bool Exported { get; set; }
		public bool Enabled { get; set; }
	}

	/// <summary>Intent filter of a component (manifest).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
	}

	/// <summary>Meta-data entry of a component (manifest).</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public string Name { get; }
		public string Resource { get; set; }
		public string Value { get; set; }
		public MetaDataAttribute(string name) { Name = name; }
	}
}

namespace Android.App.Job
{
	/// <summary>A job description: id, the JobService to run, when.</summary>
	public sealed class JobInfo
	{
		public int Id { get; private set; }
		public ComponentName Service { get; private set; }
		public long MinLatencyMillis { get; private set; }

		public sealed class Builder
		{
			private readonly JobInfo m_J = new();
			public Builder(int jobId, ComponentName jobService) { m_J.Id = jobId; m_J.Service = jobService; }
			public Builder SetMinimumLatency(long minLatencyMillis) { m_J.MinLatencyMillis = minLatencyMillis; return this; }
			public JobInfo Build() => m_J;
		}
	}

	/// <summary>The parameters a job is started with.</summary>
	public sealed class JobParameters
	{
		public int JobId { get; }
		public JobParameters(int jobId) { JobId = jobId; }
	}

	/// <summary>
	/// Schedules jobs. Plain default: a scheduled job runs at once on a pool thread, in a new
	/// instance of its JobService attached to the scheduling context.
	/// </summary>
	public class JobScheduler
	{
		public const int ResultSuccess = 1;
		public const int ResultFailure = 0;

		private readonly Context m_Context;
		private readonly Dictionary<int, JobInfo> m_Pending = new();

		public JobScheduler(Context context) { m_Context = context; }

		public virtual int Schedule(JobInfo job)
		{
			Type t = job.Service?.Class?.Type;
			if (t == null || !typeof(JobService).IsAssignableFrom(t))
				return ResultFailure;
			lock (m_Pending)
				m_Pending[job.Id] = job;
			Task.Delay(TimeSpan.FromMilliseconds(job.MinLatencyMillis)).ContinueWith(_ =>
			{
				lock (m_Pending)
				{
					if (!m_Pending.TryGetValue(job.Id, out JobInfo j) || j != job)
						return;
					m_Pending.Remove(job.Id);
				}
				JobService svc = (JobService)Activator.CreateInstance(t);
				svc.Attach(m_Context.ApplicationContext);
				svc.OnStartJob(new JobParameters(job.Id));
			});
			return ResultSuccess;
		}

		/// <summary>Drops a scheduled job that has not started.</summary>
		public virtual void Cancel(int jobId)
		{
			lock (m_Pending)
				m_Pending.Remove(jobId);
		}

		public IList<JobInfo> AllPendingJobs { get { lock (m_Pending) return m_Pending.Values.ToList(); } }
	}

	/// <summary>A service that runs a scheduled job.</summary>
	public abstract class JobService : Service
	{
		private readonly TaskCompletionSource<bool> m_Finished = new();

		internal void Attach(Context context) => AttachBaseContext(context);

		/// <summary>Returns true while work goes on in the background; JobFinished ends it.</summary>
		public abstract bool OnStartJob(JobParameters @params);
		public abstract bool OnStopJob(JobParameters @params);

		public void JobFinished(JobParameters @params, bool wantsReschedule) => m_Finished.TrySetResult(wantsReschedule);

		/// <summary>Completes when the job calls JobFinished.</summary>
		public Task<bool> Finished => m_Finished.Task;
	}
}
