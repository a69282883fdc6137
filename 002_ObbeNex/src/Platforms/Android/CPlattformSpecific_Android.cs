using Android.App;
using Android.Content;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// The Android side of CPlattformSpecific: actions for another app (PelbeRen) travel as an
	/// intent with string extras, started from the app's last context.
	/// </summary>
	public class CPlattformSpecific_Android : CPlattformSpecific
	{
		protected override bool HabeNotificationInformation_Impl()
		{
			return true;
		}

		/// <summary>
		/// The user's notification setting for this app; on when no context is known yet.
		/// </summary>
		protected override bool NotificationInformationAngeschaltet_Impl()
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			return ctx?.GetSystemService(Context.NotificationService) is not NotificationManager Manager || Manager.AreNotificationsEnabled();
		}

		protected override string GetMessageTextNotificationInformation_Impl()
		{
			return "Die Benachrichtigungen sind für diese App ausgeschaltet.";
		}

		/// <summary>
		/// Opens the app's notification settings; OnChanged is not called here, the page updates
		/// itself when the app is resumed.
		/// </summary>
		protected override (string Fehler, Action Handler, string Aktion) StarteKonfigurationNotificationInformation_Impl(Action OnChanged)
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx == null)
				return ("GetLastContext nicht gesetzt.", null, null);
			Intent intent = new Intent("android.settings.APP_NOTIFICATION_SETTINGS");
			intent.PutExtra("android.provider.extra.APP_PACKAGE", ctx.PackageName);
			intent.AddFlags(ActivityFlags.NewTask);
			try
			{
				ctx.StartActivity(intent);
			}
			catch (ActivityNotFoundException ex)
			{
				return (ex.Message, null, null);
			}
			return ("", null, null);
		}

		protected override bool SupportIntentAnAndereApp_Impl()
		{
			return true;
		}

		/// <summary>
		/// False with the reason when no context is known yet or no installed app takes the action.
		/// </summary>
		protected override bool SendeIntentAnAndereApp_Impl(string Action, IReadOnlyDictionary<string, string> Extras, out string Fehler)
		{
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx == null)
			{
				Fehler = "GetLastContext nicht gesetzt.";
				return false;
			}
			Intent intent = Component.CreateIntentForOtherApp(Action);
			foreach (KeyValuePair<string, string> Extra in Extras)
				intent.PutExtra(Extra.Key, Extra.Value);
			try
			{
				ctx.StartActivity(intent);
			}
			catch (ActivityNotFoundException ex)
			{
				Fehler = ex.Message;
				return false;
			}
			Fehler = "";
			return true;
		}
	}
}
