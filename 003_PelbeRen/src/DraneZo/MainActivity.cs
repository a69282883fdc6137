using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using PlattformSpecific;
using PlattformSpecific.Android.IPC;
using PlattformSpecific.Android.Widgets;
using PlattformSpecific.Base;

namespace DraneZo
{
	/// <summary>
	/// Launcher activity of the PelbeRen app. It also receives the intents of MFAnrufliste ("open
	/// the customer with this number", "new note / internal mail from this call") and turns them
	/// into start data for the start page.
	/// </summary>
	[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, Exported = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
	[IntentFilter(new[] { CStartApplicationWithData_StarteKundeMitTelNrBase.Action }, Categories = new[] { "android.intent.category.DEFAULT" })]
	[IntentFilter(new[] { CPlattformSpecific.m_IntentActionPelbeRen }, Categories = new[] { "android.intent.category.DEFAULT" })]
	public class MainActivity : PlattformSpecific.Android.AndroidMainActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			// The start data must be there before base.OnCreate creates the window.
			App.m_StartData = CreateStartData(Intent);
			PelbeRen.SpecialFeatures.CSpecialFeatures.Init(new CSpecialFeatures_PelbeRen_Android());
			PelbeRen.CalendarFromOS.CCalendarFromOSAccess.InitialisierePlattformBeiBedarf(new PelbeRen.CalendarFromOS.CCalendarFromOSAccess_Android());
			base.OnCreate(bundle);
		}

		/// <summary>
		/// Schedules the background data update (WorkManager) with the period of the update settings.
		/// </summary>
		protected override void OnUpdateJobs()
		{
			FenveLio.Android.CJob_DatenaktualisierungHintergrund_FenveLio.UpdateJob<PelbeRen.Datenaktualisierung.CDatenaktualisierungImHintergrundWorker_PelbeRen>(PelbeRen.Base.CDatenaktualisierungNetworkConfig.Current.m_AktualisierungZeitCSpanneInMinuten.m_Value, PelbeRen.Datenaktualisierung.CDatenaktualisierungImHintergrundWorker_PelbeRen.WorkTagName);
		}

		/// <summary>
		/// SingleTop: an intent for the running activity; start data in it restarts the start page.
		/// </summary>
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			CStartApplicationWithData? StartData = CreateStartData(intent);
			if (StartData != null && Microsoft.Maui.Controls.Application.Current is App PelbeRenApp)
				PelbeRenApp.StarteNeuMit(StartData);
		}

		/// <summary>
		/// The start data the intent carries, or null (launcher start).
		/// </summary>
		public static CStartApplicationWithData? CreateStartData(Intent? intent)
		{
			CStartApplicationWithData_BaseAndroid[] Moegliche =
			{
				new CStartApplicationWithData_StarteKundeMitTelNr(),
				new CStartApplicationWithData_DoActionPelbeRen(),
				new Widget.CTerminWidgetStartApplicationWithData(),
				new Widget.CInterneMailWidgetStartApplicationWithData(),
				new Widget.CAnruflisteBueroWidgetStartApplicationWithData(),
				new Widget.CBstPlanerWidgetStartApplicationWithData(),
			};
			foreach (CStartApplicationWithData_BaseAndroid SAWD in Moegliche)
				if (SAWD.GehoertZu(intent))
					return SAWD;
			return null;
		}
	}
}
