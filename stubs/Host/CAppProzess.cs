// Phone stand-in (stubs/Host): one app's process (started by the phone with "--app NAME"): MAUI app, window, activity lifecycle.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;

namespace Host
{
	/// <summary>
	/// The app process, as Android runs one app: the process starts with the Application (the app's
	/// own MauiApp start), the launcher intent creates the activity (the MAUI window with a handler
	/// that carries the MauiContext), and the phone's lines (typed commands, intents, broadcasts,
	/// queries) run on the single UI thread. After each line the queue is pumped until quiet, the
	/// screen is printed (while the activity is shown) and "@@fertig" tells the phone it is done.
	/// </summary>
	public class CAppProzess
	{
		public static CAppProzess m_Aktuell;

		public readonly CHostApp m_App;
		public readonly CUiThread m_Ui;
		IMauiContext m_Kontext;
		IApplication m_Application;
		public Window m_Fenster;
		public bool m_Beendet;
		/// <summary>The activity is on the screen (not in the background, not finished).</summary>
		bool m_Vorne;
		/// <summary>The app's data folder (Android: /data/data/PACKAGE) and the phone's device folder.</summary>
		public string m_AppOrdner, m_GeraetOrdner;
		readonly CBefehle m_Befehle;

		CAppProzess(CHostApp App, CUiThread Ui)
		{
			m_App = App;
			m_Ui = Ui;
			m_Befehle = new CBefehle(this);
		}

		/// <summary>Entry of the child process: "--app NAME --geraet FOLDER".</summary>
		public static int Main(string AppName, string GeraetOrdner)
		{
			// The phone's locale, as on the devices the apps are made for: de-DE on this thread and every later one.
			var Kultur = new System.Globalization.CultureInfo("de-DE");
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = Kultur;
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = Kultur;
			CHostApp App = CInstallierteApps.Finde(AppName);
			if (App == null)
			{
				Console.Error.WriteLine("app not installed: " + AppName);
				return 2;
			}
			var Ui = new CUiThread();
			var P = m_Aktuell = new CAppProzess(App, Ui);
			P.m_GeraetOrdner = GeraetOrdner;
			P.m_AppOrdner = Directory.CreateDirectory(Path.Combine(GeraetOrdner, "apps", App.m_Paket ?? App.m_Name)).FullName;
			CEssentials.Einstecken(App, P.m_AppOrdner, GeraetOrdner);

			// The phone's lines are handled one after the other, never inside another line's pumping;
			// answers to our own queries go straight to the waiting query.
			var Zeilen = new BlockingCollection<string>();
			var Leser = new Thread(() =>
			{
				string Zeile;
				while ((Zeile = Console.In.ReadLine()) != null)
				{
					if (Zeile.StartsWith("@@antwort "))
						CKanal.AntwortErhalten(Zeile.Substring(10));
					else
						Zeilen.Add(Zeile);
				}
				Zeilen.CompleteAdding();
			}) { IsBackground = true, Name = "phone line" };

			// Android starts the process with the Application: MainApplication.OnCreate -> CreateMauiApp.
			try
			{
				P.ApplicationStarten();
			}
			catch (Exception ex)
			{
				CKanal.Zeile("!! " + App.m_Name + " did not start: " + ex);
				return 1;
			}
			Leser.Start();
			while (!P.m_Beendet && !Zeilen.IsCompleted)
			{
				if (Zeilen.TryTake(out string Zeile))
					P.Zeile(Zeile);
				else
					Ui.EinenAusfuehren(TimeSpan.FromMilliseconds(20));
			}
			return 0;
		}

		void ApplicationStarten()
		{
			IServiceProvider AppDienste = m_App.m_ApplicationOnCreate != null ? m_App.m_ApplicationOnCreate() : m_App.m_CreateMauiApp().Services;
			var Dienste = new CDialoge.CDienste(AppDienste);
			m_Kontext = new MauiContext(Dienste);
			m_Application = AppDienste.GetRequiredService<IApplication>();
			m_Application.Handler = new CLeerElementHandler(m_Kontext);
			if (IPlatformApplication.Current == null)
				IPlatformApplication.Current = new CPlatformApplication { Services = Dienste, Application = m_Application };
		}

		/// <summary>One line from the phone: a protocol message or a typed command.</summary>
		void Zeile(string Zeile)
		{
			CKanal.m_AnderesAppVorne = false;
			try
			{
				if (Zeile == "@@hintergrund")
					InDenHintergrund();
				else if (Zeile.StartsWith("@@nachricht "))
					Nachricht(CHostNachricht.AusJson(Zeile.Substring(12)));
				else if (Zeile.StartsWith("@@anfrage "))
				{
					string[] Teile = Zeile.Substring(10).Split(' ', 2);
					CHostNachricht N = CHostNachricht.AusJson(Teile[1]);
					string Antwort = m_App.m_ContentProvider?.Invoke(N);
					CKanal.Zeile("@@antwort " + Teile[0] + " " + JsonSerializer.Serialize(Antwort));
				}
				else
					m_Befehle.Ausfuehren(Zeile.Trim());
			}
			catch (Exception ex)
			{
				CKanal.Zeile("!! " + ex);
			}
			Beruhigen();
			m_App.m_NachZeile?.Invoke();
			if (m_Vorne && m_Fenster != null && !m_Beendet && !CKanal.m_AnderesAppVorne)
				CKanal.Zeile(CSeitenansicht.Zeichnen(this));
			else
				foreach (string S in CHostAusgabe.Abholen())
					CKanal.Zeile("   " + S);
			CKanal.Fertig();
		}

		/// <summary>Pumps the UI queue until quiet, giving new pages their handler and Shell its page on the way.</summary>
		public void Beruhigen()
		{
			m_Ui.BisRuhig(TimeSpan.FromMilliseconds(250), TimeSpan.FromSeconds(20), SeitenVorbereiten);
		}

		/// <summary>Returns true when it changed something that may queue more work.</summary>
		bool SeitenVorbereiten()
		{
			if (m_Fenster == null)
				return false;
			bool Geaendert = false;
			if (m_Fenster.Page is Shell S && S.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController Inhalt && Inhalt.Page == null)
			{
				Inhalt.GetOrCreateContent();
				Geaendert = true;
			}
			foreach (Page P in CSeitenansicht.AlleSeiten(m_Fenster))
				if (P.Handler == null)
				{
					P.Handler = new CLeerViewHandler(m_Kontext);
					Geaendert = true;
				}
			Geaendert |= CDialoge.WartendeZeigen(CSeitenansicht.AlleSeiten(m_Fenster));
			return CSeitenansicht.Anordnen(CSeitenansicht.AktuelleSeite(m_Fenster)) || Geaendert;
		}

		/// <summary>A broadcast for the app's receiver, or an intent for its activity (which comes to the front).</summary>
		void Nachricht(CHostNachricht N)
		{
			switch (N.Art)
			{
				case "widget":
					if (m_App.m_Widget != null)
						m_App.m_Widget(N.Extras.TryGetValue("befehl", out string Befehl) ? Befehl : "");
					else
						CKanal.Zeile($"   ({m_App.m_Name} has no widget)");
					break;
				case "broadcast":
					if (m_App.m_OnBroadcast != null)
						m_App.m_OnBroadcast(N);
					else
						CKanal.Zeile($"   ({m_App.m_Name} has no receiver for {N.Action})");
					break;
				default:
					bool WarVorne = m_Vorne;
					m_Vorne = true;
					if (m_Fenster == null)
						ActivityStarten(N);
					else
					{
						if (!WarVorne)
						{
							((IWindow)m_Fenster).Resumed();
							((IWindow)m_Fenster).Activated();
						}
						if (N.Action != "android.intent.action.MAIN")
						{
							if (m_App.m_OnNewIntent != null)
								m_App.m_OnNewIntent(N);
							else
								CKanal.Zeile($"   ({m_App.m_Name} got {N} but has no OnNewIntent)");
						}
					}
					break;
			}
		}

		/// <summary>The activity starts: its OnCreate with the intent, then MAUI's window for it.</summary>
		void ActivityStarten(CHostNachricht Intent)
		{
			m_App.m_ActivityOnCreate?.Invoke(Intent);
			m_Fenster = (Window)m_Application.CreateWindow(new ActivationState(m_Kontext));
			m_Fenster.Handler = new CLeerElementHandler(m_Kontext);
			object AlertManager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_Fenster);
			AlertManager.GetType().GetMethod("Subscribe", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(AlertManager, null);
			((IWindow)m_Fenster).Created();
			((IWindow)m_Fenster).Activated();
		}

		/// <summary>The activity finishes (back on its root page): the window goes, the process stays, the phone shows the home screen.</summary>
		public void ActivityBeenden()
		{
			IWindow W = m_Fenster;
			W.Deactivated();
			W.Stopped();
			W.Destroying();
			m_Fenster = null;
			m_Vorne = false;
			CKanal.Zeile($"({m_App.m_Name} closed, home screen)");
			CKanal.Zeile("@@beendet");
		}

		/// <summary>The phone put another app in front: the activity pauses and stops.</summary>
		public void InDenHintergrund()
		{
			m_Vorne = false;
			if (m_Fenster == null)
				return;
			((IWindow)m_Fenster).Deactivated();
			((IWindow)m_Fenster).Stopped();
		}

		class CPlatformApplication : IPlatformApplication
		{
			public IServiceProvider Services { get; set; }
			public IApplication Application { get; set; }
		}
	}

	/// <summary>A handler without a platform view for the application and the window: it only carries the MauiContext.</summary>
	public class CLeerElementHandler : ElementHandler<IElement, object>
	{
		public CLeerElementHandler(IMauiContext Kontext) : base(new PropertyMapper<IElement, CLeerElementHandler>())
		{
			SetMauiContext(Kontext);
		}
		protected override object CreatePlatformElement() { return new object(); }
	}

	/// <summary>A handler without a platform view for pages: with it MAUI passes the page's dialogs on.</summary>
	public class CLeerViewHandler : ViewHandler<IView, object>
	{
		public CLeerViewHandler(IMauiContext Kontext) : base(new PropertyMapper<IView, CLeerViewHandler>())
		{
			SetMauiContext(Kontext);
		}
		protected override object CreatePlatformView() { return new object(); }
	}
}
