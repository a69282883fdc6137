using Android.App;
using Android.Content;
using ObbeNex.Pages;
using PelbeRen.SpecialFeatures;
using PlattformSpecific.Android;
using PlattformSpecific.Android.NotificationImpl;
using PlattformSpecific.NotificationImpl;

namespace DraneZo
{
	/// <summary>
	/// Android features of the PelbeRen app: "Anrufe Handy" opens the call-list app MFAnrufliste, a
	/// new internal mail is shown as a notification. Appointment reminders are not scheduled yet.
	/// </summary>
	public class CSpecialFeatures_PelbeRen_Android : FenveLio.Android.CSpecialFeatures_FenveLio_Android, ISpecialFeatures
	{
		const string m_PaketMFAnrufliste = "de.belnera.MFAnrufliste";
		const int m_NotificationIdIMail = 2;

		public Task UpdateErinnerungen()
		{
			return Task.CompletedTask;
		}

		public void DoNotifyIMail(string Title, string ContentText)
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			Notification.Builder builder = ctx == null ? null : NotificationHelper.CreateSilentNotification(ctx);
			if (builder != null)
			{
				builder.SetSmallIcon(Resource.Drawable.ic_action_notification);
				builder.SetContentTitle(Title);
				builder.SetContentText(ContentText);
				NotificationHelper.Notify(ctx, builder, m_NotificationIdIMail);
			}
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
