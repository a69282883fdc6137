// Phone stand-in (stubs/Host): the apps installed on the phone and the seam where an app is plugged in.
using Microsoft.Maui.Hosting;

namespace Host
{
	/// <summary>
	/// One installed app as the phone sees it: its name and package, how Android starts its process
	/// (Application.OnCreate builds the MauiApp), and the hooks for what Android hands to a running
	/// process (launcher/new intent, broadcast, content-provider query). Only m_CreateMauiApp is required.
	/// </summary>
	public class CHostApp
	{
		/// <summary>Short name used in commands ("start MFAnrufliste").</summary>
		public string m_Name;
		/// <summary>Android package name; intents and queries may address the app by it.</summary>
		public string m_Paket;
		public string m_Version = "1.0";
		/// <summary>The app's own start: MainApplication.CreateMauiApp -> MauiProgram.CreateMauiApp.</summary>
		public Func<MauiApp> m_CreateMauiApp;
		/// <summary>Instead of m_CreateMauiApp: Android's Application.OnCreate (which builds the MauiApp itself), returning the app's services.</summary>
		public Func<IServiceProvider> m_ApplicationOnCreate;
		/// <summary>Folder with the app package files (Resources/Raw) that FileSystem.OpenAppPackageFileAsync reads; may be null.</summary>
		public string m_PaketDateienOrdner;
		/// <summary>Launcher activity OnCreate with the start intent, run before the MAUI window is created (may be null).</summary>
		public Action<CHostNachricht> m_ActivityOnCreate;
		/// <summary>An intent for the already running activity (SingleTop: OnNewIntent). Null: the host prints it.</summary>
		public Action<CHostNachricht> m_OnNewIntent;
		/// <summary>A broadcast (e.g. phone state) for the app's receivers. Null: the app has none.</summary>
		public Action<CHostNachricht> m_OnBroadcast;
		/// <summary>A content-provider query; returns the answer as text (rows as JSON). Null: the app has no provider.</summary>
		public Func<CHostNachricht, string> m_ContentProvider;
		/// <summary>Broadcast actions the app's manifest receivers listen to (the host starts the process for them).</summary>
		public List<string> m_BroadcastActions = new List<string>();
		/// <summary>Actions of the app's activity intent filters (implicit intents from other apps).</summary>
		public List<string> m_IntentActions = new List<string>();
		/// <summary>Authorities of the app's content providers.</summary>
		public List<string> m_ProviderAuthorities = new List<string>();
		/// <summary>The phone's "widget ..." command for the app's home-screen widgets (null: the app has none).</summary>
		public Action<string> m_Widget;
		/// <summary>Runs in the app process after each handled line (a widget refresh the app pushed).</summary>
		public Action m_NachZeile;
	}

	/// <summary>
	/// The list of installed apps. The phone and every app process build the same list, so the app
	/// process finds its entry by name. Apps are added in Alle() once they compile, or registered by a
	/// program that references the host (Registrieren before CHostStart.Main).
	/// </summary>
	public static class CInstallierteApps
	{
		static readonly List<CHostApp> m_Apps = new List<CHostApp>();
		static bool m_EingebauteDa;

		public static void Registrieren(CHostApp App)
		{
			m_Apps.Add(App);
		}

		public static IReadOnlyList<CHostApp> Alle()
		{
			// The seam for the real apps, once Host.csproj references 004_MFAnrufliste (CAndroidApp builds the
			// CHostApp from the manifest parts; package names as in the apps' manifests):
			if (!m_EingebauteDa)
			{
				m_EingebauteDa = true;
				Registrieren(CAndroidApp.Erstellen("MFAnrufliste", "de.belnera.MFAnrufliste",
					() => new MFAnrufliste.MainApplication(IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer),
					() => new MFAnrufliste.MainActivity(),
					Receiver: new() { ["android.intent.action.PHONE_STATE"] = () => new MFAnrufliste.Droid.BroadCastReceivers.IncomingCallReceiver() },
					Widgets: new Func<global::Android.Appwidget.AppWidgetProvider>[] { () => new MFAnrufliste.Android.Widget.HandyAnruflistenWidget() }));
				Registrieren(CAndroidApp.Erstellen("PelbeRen", "de.belnera.PelbeRen",
					() => new DraneZo.MainApplication(IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer),
					() => new DraneZo.MainActivity(),
					Provider: new() { [PlattformSpecific.Android.IPC.CKundensucheMitTelNrBase.Authority] = () => new DraneZo.CKundensucheMitTelNr() },
					IntentActions: new[] { PlattformSpecific.Android.IPC.CStartApplicationWithData_StarteKundeMitTelNrBase.Action, PlattformSpecific.CPlattformSpecific.m_IntentActionPelbeRen },
					Widgets: new Func<global::Android.Appwidget.AppWidgetProvider>[] { () => new DraneZo.Widget.CTerminWidget(), () => new DraneZo.Widget.CInterneMailWidget(),
						() => new DraneZo.Widget.CAnruflisteBueroWidget(), () => new DraneZo.Widget.CBstPlanerWidget() }));
			}
			return m_Apps;
		}

		public static CHostApp Finde(string NameOderPaket)
		{
			if (string.IsNullOrEmpty(NameOderPaket))
				return null;
			return Alle().FirstOrDefault(a => string.Equals(a.m_Name, NameOderPaket, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(a.m_Paket, NameOderPaket, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The app that receives a message without a named target: by intent-filter action, broadcast action, or provider authority.</summary>
		public static List<CHostApp> FuerNachricht(CHostNachricht N)
		{
			if (N.Ziel != null)
				return Alle().Where(a => a == Finde(N.Ziel)).ToList();
			switch (N.Art)
			{
				case "broadcast": return Alle().Where(a => a.m_BroadcastActions.Contains(N.Action)).ToList();
				case "anfrage":
					string Authority = N.Data != null && N.Data.StartsWith("content://") ? N.Data.Substring(10).Split('/', '?')[0] : null;
					return Alle().Where(a => a.m_ProviderAuthorities.Any(p => string.Equals(p, Authority, StringComparison.OrdinalIgnoreCase))).ToList();
				default: return Alle().Where(a => a.m_IntentActions.Contains(N.Action)).Take(1).ToList();
			}
		}
	}
}
