using Android.App;
using Android.Content;
using AndroidX.Work;
using ObbeNex;
using PlattformSpecific.Android.NotificationImpl;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// WorkManager worker for the periodic background update: skips a run that follows the last
	/// one too closely, starts the update, shows a progress notification and waits until the
	/// update reports that it has finished.
	/// </summary>
	public abstract class AktualisierungImHintergrundServiceBase : Worker
	{
		/// <summary>
		/// One notification id for all runs, so a run replaces the notification of the one before.
		/// </summary>
		public const int NotificationID = 1001;

		/// <summary>
		/// WorkManager stops a worker after 10 minutes; the run gives up waiting then.
		/// </summary>
		private static readonly TimeSpan m_MaxLaufzeit = TimeSpan.FromMinutes(10);

		protected DateTime m_CurStartZeit;
		private readonly ManualResetEventSlim m_Beendet = new ManualResetEventSlim(false);

		protected AktualisierungImHintergrundServiceBase(Context context, WorkerParameters workerParameters)
			: base(context, workerParameters)
		{
		}

		/// <summary>Period of the job in seconds (0: none).</summary>
		protected abstract int GetSekundenPeriodischeAktualisierung();
		protected abstract DateTime? GetLastStartZeit();
		protected abstract void SetLastStartZeit(DateTime? NewValue);

		/// <summary>
		/// Starts the update; it ends by calling OnAktualisierungFinished (from any thread).
		/// </summary>
		protected abstract void StarteAktualisierung();

		protected virtual void Trace(string format, params object[] args)
		{
			CObject.TraceRelease(format, args);
		}

		protected virtual bool NeedToNotifyUser()
		{
			return false;
		}

		protected virtual void GetNotificationInfo(out string Title, out string Content)
		{
			Title = "";
			Content = "";
		}

		/// <summary>
		/// A run that starts less than half a period after the last start is skipped, so an early
		/// repeat (flex interval, restart) does not update twice.
		/// </summary>
		public override ListenableWorker.Result DoWork()
		{
			m_CurStartZeit = DateTime.Now;
			DateTime? LastStart = GetLastStartZeit();
			int Sekunden = GetSekundenPeriodischeAktualisierung();
			if (LastStart.HasValue && Sekunden > 0 && (m_CurStartZeit - LastStart.Value) < TimeSpan.FromSeconds(Sekunden / 2.0))
			{
				Trace("übersprungen, letzter Start {0:HH:mm:ss}", LastStart.Value);
				return ListenableWorker.Result.InvokeSuccess();
			}
			SetLastStartZeit(m_CurStartZeit);
			CGlobalContextVerwaltung_Android.AddContext(ApplicationContext);

			Trace("gestartet");
			m_Beendet.Reset();
			ShowOrUpdateNotification();
			try
			{
				StarteAktualisierung();
			}
			catch (Exception ex)
			{
				Trace("Fehler beim Start: {0}", ex.Message);
				CancelNotification();
				return ListenableWorker.Result.InvokeFailure();
			}

			bool bBeendet = m_Beendet.Wait(m_MaxLaufzeit);
			CancelNotification();
			Trace(bBeendet ? "beendet" : "Zeitlimit erreicht");
			return bBeendet ? ListenableWorker.Result.InvokeSuccess() : ListenableWorker.Result.InvokeRetry();
		}

		/// <summary>
		/// Shows the notification texts of GetNotificationInfo, or updates the one shown; only when
		/// NeedToNotifyUser.
		/// </summary>
		protected void ShowOrUpdateNotification()
		{
			if (!NeedToNotifyUser())
				return;

			GetNotificationInfo(out string Title, out string Content);
			Notification.Builder builder = NotificationHelper.CreateSilentNotification(ApplicationContext);
			if (builder == null)
				return;
			builder.SetSmallIcon(_Microsoft.Android.Resource.Designer.ResourceConstant.Drawable.ic_action_notification);
			builder.SetContentTitle(Title);
			builder.SetContentText(Content);
			builder.SetOngoing(true);
			NotificationHelper.Notify(ApplicationContext, builder, NotificationID);
		}

		private void CancelNotification()
		{
			if (NeedToNotifyUser() && ApplicationContext?.GetSystemService(Context.NotificationService) is NotificationManager Manager)
				Manager.Cancel(NotificationID);
		}

		/// <summary>
		/// Called by the update when it is done; DoWork then returns.
		/// </summary>
		public void OnAktualisierungFinished()
		{
			m_Beendet.Set();
		}
	}
}
