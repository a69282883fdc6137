using Android.Content;
using Android.OS;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// Entry points of the platform layer for the application class and for intents to other apps.
	/// </summary>
	public static class Component
	{
		/// <summary>
		/// Called by the application class before the MAUI app is built; a given context becomes the
		/// last context until an activity opens.
		/// </summary>
		public static void Initialize(Context context, Bundle bundle)
		{
			CGlobalContextVerwaltung_Android.AddContext(context);
			CPlattformSpecific.Init(new CPlattformSpecific_Android { m_PDF = new CPDF_Android(), m_MapLocationHelper = new CMapLocationHelper_Android() });
			// Photos taken or picked are kept in the app's folder on the shared storage; the gallery is the camera's folder there.
			CPlattformSpecific.m_strDirExternalStorage = global::Android.App.Application.Context?.GetExternalFilesDir(null)?.AbsolutePath;
			global::PlattformSpecific.GalleryAccess.CGalleryAccess.m_strGalleryDirectory = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDcim).AbsolutePath;
			ObbeNex.SoundRecording.CSoundRecording.Init(new CSoundRecording_Android());
			global::PlattformSpecific.NotificationImpl.CNotificator.ToastAngezeigt -= ZeigeToast;
			global::PlattformSpecific.NotificationImpl.CNotificator.ToastAngezeigt += ZeigeToast;
		}

		/// <summary>
		/// A toast of the shared code (CNotificator) shown as an Android toast on the last context.
		/// </summary>
		private static void ZeigeToast(global::PlattformSpecific.NotificationImpl.CToastNachricht Toast)
		{
			global::Android.Widget.Toast.MakeText(CGlobalContextVerwaltung_Android.GetLastContext(), Toast.m_Text,
				Toast.m_Dauer == global::PlattformSpecific.NotificationImpl.ToastNotificatorDuration.Long ? global::Android.Widget.ToastLength.Long : global::Android.Widget.ToastLength.Short).Show();
		}

		/// <summary>
		/// An intent for another app's action; it starts a new task, because the caller may not be an
		/// activity.
		/// </summary>
		public static Intent CreateIntentForOtherApp(string Action)
		{
			Intent intent = new Intent(Action);
			intent.AddFlags(ActivityFlags.NewTask);
			return intent;
		}
	}
}
