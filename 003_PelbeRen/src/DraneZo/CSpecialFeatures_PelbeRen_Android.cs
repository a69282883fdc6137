using Android.App;
using Android.App.Job;
using Android.Content;
using ObbeNex.Pages;
using PelbeRen.SpecialFeatures;
using PelbeRen.Termine;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.XMLElement;
using PlattformSpecific.Android;
using PlattformSpecific.Android.NotificationImpl;
using PlattformSpecific.NotificationImpl;

namespace DraneZo
{
	/// <summary>
	/// Android features of the PelbeRen app: "Anrufe Handy" opens the call-list app MFAnrufliste, a
	/// new internal mail and a due appointment reminder are shown as notifications.
	/// </summary>
	public class CSpecialFeatures_PelbeRen_Android : FenveLio.Android.CSpecialFeatures_FenveLio_Android, ISpecialFeatures
	{
		const string m_PaketMFAnrufliste = "de.belnera.MFAnrufliste";
		const int m_NotificationIdIMail = 2;

		const int m_NotificationIdErinnerung = 100;

		/// <summary>
		/// "aktuelle OS-Terminerinnerungen" lists the reminders the scheduled job waits for.
		/// </summary>
		public CSpecialFeatures_PelbeRen_Android()
		{
			CTerminErinnerungTrace.Current.m_CurrentReminderInformation = (ObbeNex.Base.CFormattedString str) =>
			{
				Stammdaten_AusstehendeErinnerungen Ausstehend = new Stammdaten_AusstehendeErinnerungen();
				Ausstehend.OnOpenDocument().Wait();
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				CTerminErinnerungTrace.UpdateInfo_ErinnerungenInZukunft(sb, Ausstehend.m_AusstehendeErinnerungen);
				str.AppendFormattedText(sb.ToString());
			};
		}

		/// <summary>
		/// Appointment reminders of today and tomorrow: the due ones are notified once (remembered in
		/// Stammdaten_AusgefuehrteErinnerungen), the next ones are kept in
		/// Stammdaten_AusstehendeErinnerungen and a job is scheduled for their time that runs this again.
		/// </summary>
		public async Task UpdateErinnerungen()
		{
			CErinnerungsItemArray Faellig = new CErinnerungsItemArray();
			Stammdaten_AusstehendeErinnerungen Ausstehend = new Stammdaten_AusstehendeErinnerungen();
			CErinnerungsAktualisierung.BuildErinnerungen(Faellig, Ausstehend.m_AusstehendeErinnerungen, out DateTime? Naechste, T_BuildErinnerungen_Art.OnlyNext);
			await Ausstehend.OnSaveDocument();
			CTerminErinnerungTrace.Current.UpdateInfo_ErinnerungenInZukunft(Ausstehend.m_AusstehendeErinnerungen);

			Stammdaten_AusgefuehrteErinnerungen Ausgefuehrt = new Stammdaten_AusgefuehrteErinnerungen();
			await Ausgefuehrt.OnOpenDocument();
			CErinnerungsItemArray Neu = new CErinnerungsItemArray();
			await Ausgefuehrt.Aktualisiere(Faellig, Neu);

			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx == null)
				return;
			for (int i = 0; i < Neu.GetList().Count; i++)
				Benachrichtigen(ctx, "Terminerinnerung", Neu.GetList()[i].GetAnwenderErinnerungText(), m_NotificationIdErinnerung + i);

			if (ctx.GetSystemService(Context.JobSchedulerService) is JobScheduler Scheduler)
			{
				Scheduler.Cancel(FenveLio.Android.CJobMain.ErinnereAnwenderService_JOB_ID);
				if (Naechste != null)
				{
					ComponentName Service = new ComponentName(ctx, Java.Lang.Class.FromType(typeof(CErinnereAnwenderJobService)));
					long Wartezeit = (long)Math.Max(0, (Naechste.Value - DateTime.Now).TotalMilliseconds);
					Scheduler.Schedule(new JobInfo.Builder(FenveLio.Android.CJobMain.ErinnereAnwenderService_JOB_ID, Service).SetMinimumLatency(Wartezeit).Build());
				}
			}
		}

		public void DoNotifyIMail(string Title, string ContentText)
		{
			Benachrichtigen(CGlobalContextVerwaltung_Android.GetLastContext(), Title, ContentText, m_NotificationIdIMail);
		}

		/// <summary>
		/// Posts a silent notification of the app; nothing without a context or notification service.
		/// </summary>
		static void Benachrichtigen(Context ctx, string Title, string ContentText, int NotificationId)
		{
			Notification.Builder builder = ctx == null ? null : NotificationHelper.CreateSilentNotification(ctx);
			if (builder != null)
			{
				builder.SetSmallIcon(Resource.Drawable.ic_action_notification);
				builder.SetContentTitle(Title);
				builder.SetContentText(ContentText);
				NotificationHelper.Notify(ctx, builder, NotificationId);
			}
		}

		/// <summary>
		/// After a data update the placed home-screen widgets show the new data (their update jobs).
		/// </summary>
		public override void UpdateWidgets(ObbeNex.Base.IDatenaktualisierungBase Datenaktualisierung)
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx == null)
				return;
			new Widget.CTerminWidget().UpdateAllWidgets(ctx);
			new Widget.CInterneMailWidget().UpdateAllWidgets(ctx);
			new Widget.CAnruflisteBueroWidget().UpdateAllWidgets(ctx);
			new Widget.CBstPlanerWidget().UpdateAllWidgets(ctx);
		}

		public bool HasAnrufmonitorHandy()
		{
			return true;
		}

		/// <summary>
		/// Starts MFAnrufliste by its package; a toast says so when it is not installed.
		/// </summary>
		public void ShowAnrufmonitorHandy(PageBaseWithProgress parent)
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			Intent intent = new Intent("android.intent.action.MAIN").SetPackage(m_PaketMFAnrufliste).AddFlags(ActivityFlags.NewTask);
			try
			{
				ctx.StartActivity(intent);
			}
			catch (ActivityNotFoundException)
			{
				CNotificator.DoShowToast("MFAnrufliste ist nicht installiert.");
			}
		}
	}
}
