using Android.App;
using Android.Content;

namespace PlattformSpecific.Android.NotificationImpl
{
	/// <summary>
	/// Notifications without sound or vibration, on one low-importance channel.
	/// </summary>
	public static class NotificationHelper
	{
		public const string SilentChannelID = "ObbeNexSilent";
		private const string SilentChannelName = "Hinweise";

		/// <summary>
		/// Null when there is no context or no notification service.
		/// </summary>
		public static Notification.Builder CreateSilentNotification(Context context)
		{
			if (context?.GetSystemService(Context.NotificationService) is not NotificationManager Manager)
				return null;

			if (Manager.GetNotificationChannel(SilentChannelID) == null)
			{
				NotificationChannel Channel = new NotificationChannel(SilentChannelID, SilentChannelName, NotificationImportance.Low);
				Channel.SetSound(null, null);
				Channel.EnableVibration(false);
				Manager.CreateNotificationChannel(Channel);
			}
			return new Notification.Builder(context, SilentChannelID).SetOnlyAlertOnce(true);
		}

		/// <summary>
		/// Posts the notification; one with the same id is replaced.
		/// </summary>
		public static void Notify(Context context, Notification.Builder builder, int id)
		{
			if (context?.GetSystemService(Context.NotificationService) is NotificationManager Manager)
				Manager.Notify(id, builder.Build());
		}
	}
}
