// Phone stand-in (stubs/Host): the phone's Android system inside an app process (stubs/Platform's AndroidSystem hook), and
// the seam that turns an Android app (Application/Activity/receivers/providers) into an installed CHostApp.
using System.Reflection;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;

namespace Host
{
	/// <summary>
	/// stubs/Platform's AndroidSystem as the phone runs it in one app process: the app's package and
	/// data folder, activities and broadcasts of other apps sent to the phone for routing, other apps'
	/// content providers reached through the phone (a proxy per query), toasts and notifications
	/// shown on the console.
	/// </summary>
	public class CHostAndroidSystem : AndroidSystem
	{
		readonly CHostApp m_App;
		readonly string m_AppOrdner;
		readonly string m_GeraetOrdner;
		readonly Dictionary<int, string> m_GezeigteBenachrichtigungen = new Dictionary<int, string>();

		public CHostAndroidSystem(CHostApp App, string AppOrdner, string GeraetOrdner)
		{
			m_App = App;
			m_AppOrdner = AppOrdner;
			m_GeraetOrdner = GeraetOrdner;
			m_DataRoot = Path.Combine(GeraetOrdner, "apps");
			m_PackageName = App.m_Paket ?? App.m_Name;
			// The device's own providers: its call log and calendar, files of the device folder.
			RegisterProvider(Android.Provider.CallLog.Authority, new CGeraetProvider(CGeraetProvider.AnruflisteOrdner(GeraetOrdner)));
			RegisterProvider(CGeraetProvider.KalenderAuthority, new CGeraetProvider(CGeraetProvider.KalenderOrdner(GeraetOrdner)));
			CHostAusgabe.m_VorAbholen = NeueBenachrichtigungen;
		}

		public override string GetDataDir(Context ctx) => m_AppOrdner;

		public override string GetExternalStorageDir() => Directory.CreateDirectory(Path.Combine(m_GeraetOrdner, "external")).FullName;

		/// <summary>Notifications are off for the packages listed in the device folder's notifications_off.txt (one a line).</summary>
		public override bool AreNotificationsEnabled(Context ctx)
		{
			string Datei = Path.Combine(m_GeraetOrdner, "notifications_off.txt");
			return !File.Exists(Datei) || !File.ReadAllLines(Datei).Any(z => z.Trim() == m_PackageName);
		}

		/// <summary>
		/// Another app's activity (or this app's, SingleTop) through the phone; none found throws, as Android does.
		/// The system settings screens ("android.settings.*") are the phone's own: it shows that one opened.
		/// So are the system apps that view a map (geo:), a route (google.navigation:) or the calendar
		/// (content://com.android.calendar/...): the phone shows the app and the Uri.
		/// </summary>
		public override void StartActivity(Context from, Intent intent)
		{
			if (intent.Action != null && intent.Action.StartsWith("android.settings."))
			{
				CHostAusgabe.SystemAnfrage("settings " + intent.Action + " " + string.Join(", ", Nachricht(intent, "intent").Extras.Select(e => e.Key + "=" + e.Value)));
				return;
			}
			string SystemApp = intent.Action != Android.Content.Intent.ActionView || intent.Data == null ? null
				: intent.Data.Scheme == "geo" ? "map"
				: intent.Data.Scheme == "google.navigation" ? "navigation"
				: intent.Data.Scheme == "content" && intent.Data.Authority == "com.android.calendar" ? "calendar"
				: null;
			if (SystemApp != null)
			{
				CHostAusgabe.SystemAnfrage(SystemApp + " " + intent.Data);
				return;
			}
			CHostNachricht N = Nachricht(intent, "intent");
			if (CInstallierteApps.FuerNachricht(N).Count == 0)
				throw new ActivityNotFoundException("No Activity found to handle " + intent);
			CKanal.Senden(N);
		}

		public override void SendBroadcast(Context from, Intent intent)
		{
			CKanal.Senden(Nachricht(intent, "broadcast"));
		}

		public override void ShowToast(Context ctx, string text, Android.Widget.ToastLength duration)
		{
			base.ShowToast(ctx, text, duration);
			CHostAusgabe.Toast(text);
		}

		/// <summary>The app's own providers first; another installed app's provider is reached through the phone.</summary>
		public override ContentProvider FindProvider(Context from, string authority)
		{
			ContentProvider Eigener = base.FindProvider(from, authority);
			if (Eigener != null)
				return Eigener;
			CHostApp Anbieter = CInstallierteApps.Alle().FirstOrDefault(a => a != m_App && a.m_ProviderAuthorities.Any(p => string.Equals(p, authority, StringComparison.OrdinalIgnoreCase)));
			return Anbieter == null ? null : new CProviderProxy(Anbieter);
		}

		/// <summary>Posted notifications that are new or changed since the last screen.</summary>
		void NeueBenachrichtigungen()
		{
			if (GetSystemService(null, Context.NotificationService) is not NotificationManager NM)
				return;
			foreach (var Paar in NM.ActiveNotifications)
			{
				string Text = Paar.Value.Title + "\n" + Paar.Value.Text;
				if (!m_GezeigteBenachrichtigungen.TryGetValue(Paar.Key, out string Alt) || Alt != Text)
					CHostAusgabe.Benachrichtigung(Paar.Value.Title, Paar.Value.Text);
				m_GezeigteBenachrichtigungen[Paar.Key] = Text;
			}
			foreach (int Weg in m_GezeigteBenachrichtigungen.Keys.Except(NM.ActiveNotifications.Keys).ToList())
				m_GezeigteBenachrichtigungen.Remove(Weg);
		}

		/// <summary>An intent as the phone routes it (extras with their types).</summary>
		public static CHostNachricht Nachricht(Intent I, string Art)
		{
			var N = new CHostNachricht
			{
				Art = Art,
				Action = I.Action,
				Data = I.Data?.ToString(),
				Ziel = I.Package ?? I.Component?.PackageName,
				Komponente = I.Component?.ClassName,
			};
			Bundle Extras = I.Extras;
			if (Extras != null)
				foreach (string Name in Extras.KeySet())
				{
					object Wert = Extras.Get(Name);
					switch (Wert)
					{
						case string S: N.Extras[Name] = S; break;
						case int Zahl: N.Extras[Name] = Zahl.ToString(); N.ExtraTypen[Name] = "int"; break;
						case long Lang: N.Extras[Name] = Lang.ToString(); N.ExtraTypen[Name] = "long"; break;
						case bool B: N.Extras[Name] = B.ToString(); N.ExtraTypen[Name] = "bool"; break;
						case string[] Liste: N.Extras[Name] = JsonSerializer.Serialize(Liste); N.ExtraTypen[Name] = "string[]"; break;
						default: N.Extras[Name] = Wert?.ToString(); break;
					}
				}
			return N;
		}

		/// <summary>The intent the receiving app sees.</summary>
		public static Intent Intent(CHostNachricht N)
		{
			var I = new Intent(N.Action);
			if (N.Data != null)
				I.SetData(Android.Net.Uri.Parse(N.Data));
			if (N.Komponente != null || N.Ziel != null)
				I.SetComponent(new ComponentName(CInstallierteApps.Finde(N.Ziel)?.m_Paket ?? N.Ziel, N.Komponente));
			foreach (var E in N.Extras)
			{
				N.ExtraTypen.TryGetValue(E.Key, out string Typ);
				switch (Typ)
				{
					case "int": I.PutExtra(E.Key, int.Parse(E.Value)); break;
					case "long": I.PutExtra(E.Key, long.Parse(E.Value)); break;
					case "bool": I.PutExtra(E.Key, bool.Parse(E.Value)); break;
					case "string[]": I.PutExtras(StringArray(E.Key, JsonSerializer.Deserialize<string[]>(E.Value))); break;
					default: I.PutExtra(E.Key, E.Value); break;
				}
			}
			return I;
		}

		static Bundle StringArray(string Name, string[] Wert)
		{
			var B = new Bundle();
			B.PutStringArray(Name, Wert);
			return B;
		}

		/// <summary>Answers a query from another app with this app's own provider: the cursor as JSON (columns, rows of strings).</summary>
		public static string ProviderAntwort(CHostNachricht N)
		{
			var Uri = Android.Net.Uri.Parse(N.Data);
			ContentProvider P = Current.FindProvider(null, Uri.Authority);
			N.Extras.TryGetValue("projection", out string Projektion);
			N.Extras.TryGetValue("selection", out string Auswahl);
			N.Extras.TryGetValue("selectionArgs", out string Argumente);
			N.Extras.TryGetValue("sortOrder", out string Sortierung);
			using ICursor C = P?.Query(Uri, Projektion == null ? null : JsonSerializer.Deserialize<string[]>(Projektion), Auswahl,
				Argumente == null ? null : JsonSerializer.Deserialize<string[]>(Argumente), Sortierung);
			if (C == null)
				return null;
			var Zeilen = new List<string[]>();
			while (C.MoveToNext())
				Zeilen.Add(Enumerable.Range(0, C.ColumnCount).Select(i => C.IsNull(i) ? null : C.GetString(i)).ToArray());
			return JsonSerializer.Serialize(new CCursorDaten { Spalten = C.GetColumnNames(), Zeilen = Zeilen });
		}

		/// <summary>A cursor as it travels between app processes.</summary>
		public class CCursorDaten
		{
			public string[] Spalten { get; set; }
			public List<string[]> Zeilen { get; set; }
		}

		/// <summary>Another app's provider, seen from this app: each query goes through the phone and comes back as a MatrixCursor.</summary>
		class CProviderProxy : ContentProvider
		{
			readonly CHostApp m_Anbieter;
			public CProviderProxy(CHostApp Anbieter) { m_Anbieter = Anbieter; }

			public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
			{
				var N = new CHostNachricht { Art = "anfrage", Ziel = m_Anbieter.m_Name, Data = uri.ToString() };
				if (projection != null) N.Extras["projection"] = JsonSerializer.Serialize(projection);
				if (selection != null) N.Extras["selection"] = selection;
				if (selectionArgs != null) N.Extras["selectionArgs"] = JsonSerializer.Serialize(selectionArgs);
				if (sortOrder != null) N.Extras["sortOrder"] = sortOrder;
				string Antwort = CKanal.Anfragen(N);
				if (Antwort == null)
					return null;
				CCursorDaten D = JsonSerializer.Deserialize<CCursorDaten>(Antwort);
				var C = new MatrixCursor(D.Spalten);
				foreach (string[] Zeile in D.Zeilen)
					C.AddRow(Zeile.Cast<object>().ToArray());
				return C;
			}
		}
	}

	/// <summary>
	/// The seam for an Android app: builds its CHostApp from its manifest parts. The process starts
	/// with the phone's AndroidSystem, the manifest providers and then Application.OnCreate
	/// (MauiApplication.OnCreate builds the MauiApp); the launcher intent creates the activity
	/// (Intent set, OnCreate, OnResume); a new intent reaches the running activity's OnNewIntent;
	/// broadcasts go to a new receiver of the action; queries to the app's own provider; the app's
	/// home-screen widgets (their providers) are placed by the phone's "widget" command.
	/// </summary>
	public static class CAndroidApp
	{
		public static CHostApp Erstellen(string Name, string Paket, Func<Android.App.Application> Application, Func<Activity> LauncherActivity,
			Dictionary<string, Func<ContentProvider>> Provider = null, Dictionary<string, Func<BroadcastReceiver>> Receiver = null, IEnumerable<string> IntentActions = null,
			Func<Android.Appwidget.AppWidgetProvider>[] Widgets = null)
		{
			var App = new CHostApp { m_Name = Name, m_Paket = Paket };
			Android.App.Application Anwendung = null;
			Activity Aktivitaet = null;
			App.m_ApplicationOnCreate = () =>
			{
				CAppProzess P = CAppProzess.m_Aktuell;
				AndroidSystem.Current = new CHostAndroidSystem(App, P.m_AppOrdner, P.m_GeraetOrdner);
				foreach (var Eintrag in Provider ?? new Dictionary<string, Func<ContentProvider>>())
				{
					ContentProvider CP = Eintrag.Value();
					AndroidSystem.Current.RegisterProvider(Eintrag.Key, CP);
				}
				Anwendung = Application();
				Anwendung.OnCreate();
				foreach (var Eintrag in Provider ?? new Dictionary<string, Func<ContentProvider>>())
					AndroidSystem.Current.FindProvider(null, Eintrag.Key).Context = Anwendung;
				return (Anwendung as Microsoft.Maui.MauiApplication)?.Services ?? throw new InvalidOperationException(Name + ": the Application is no MauiApplication");
			};
			App.m_ActivityOnCreate = N =>
			{
				Aktivitaet = LauncherActivity();
				Aktivitaet.Intent = CHostAndroidSystem.Intent(N);
				Aufrufen(Aktivitaet, "OnCreate", new object[] { null });
				Aufrufen(Aktivitaet, "OnResume", new object[0]);
			};
			App.m_OnNewIntent = N =>
			{
				if (Aktivitaet != null)
					Aufrufen(Aktivitaet, "OnNewIntent", new object[] { CHostAndroidSystem.Intent(N) });
			};
			if (Receiver != null)
			{
				App.m_BroadcastActions.AddRange(Receiver.Keys);
				App.m_OnBroadcast = N =>
				{
					if (!Receiver.TryGetValue(N.Action ?? "", out var Neu))
						return;
					var NM = AndroidSystem.Current.GetSystemService(Anwendung, Context.NotificationService) as NotificationManager;
					var Vorher = NM?.ActiveNotifications;
					Neu().OnReceive(Anwendung, CHostAndroidSystem.Intent(N));
					// A receiver's work goes on in the background (Task.Run); give it time to post its notification.
					CHostWidget.Warten(() => NM == null || NM.ActiveNotifications.Any(n => !Vorher.TryGetValue(n.Key, out var Alt) || Alt != n.Value), TimeSpan.FromSeconds(10));
					CAppProzess.m_Aktuell.m_Ui.BisRuhig(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(5));
				};
			}
			if (Provider != null)
			{
				App.m_ProviderAuthorities.AddRange(Provider.Keys);
				App.m_ContentProvider = CHostAndroidSystem.ProviderAntwort;
			}
			if (IntentActions != null)
				App.m_IntentActions.AddRange(IntentActions);
			if (Widgets != null)
			{
				var W = new CHostWidgets(Widgets, () => Anwendung);
				App.m_Widget = W.Befehl;
				App.m_NachZeile = W.NachZeile;
			}
			return App;
		}

		/// <summary>Android's lifecycle calls are protected: the system calls them.</summary>
		static void Aufrufen(Activity A, string Methode, object[] Argumente)
		{
			MethodInfo M = A.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.First(m => m.Name == Methode && m.GetParameters().Length == Argumente.Length);
			try
			{
				M.Invoke(A, Argumente);
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}
		}
	}
}
