// Phone stand-in (stubs/Host): the phone itself: the console, one child process per running app, and the routing between them.
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Host
{
	/// <summary>
	/// The phone: reads the user's commands, keeps one child process per running app (this program
	/// again with "--app NAME", so every app has its own statics, Application.Current and data
	/// folder, as in its own Android process), sends commands to the app in front and routes the
	/// apps' intents, broadcasts and content-provider queries between them.
	/// </summary>
	public class CTelefon
	{
		public const string Hilfe =
@"phone commands:
  apps                       the installed apps and which run
  start APP                  start the app from the launcher (or bring it to the front)
  home                       the home screen (the app in front goes to the background)
  call NUMBER                an incoming call: a new row in the device's call log, then the phone-state
                             broadcast (ringing, the number) to the apps that listen
  widget [update]            place the apps' home-screen widgets, send them the update broadcast, show the rows
  widget tap NAME N          tap row #N of the widget titled NAME (0: its title), as the launcher does
  work APP                   run the scheduled background work of APP in its process (also in the background)
  quit                       end every app and the phone
  help                       this text and the app commands
everything else goes to the app in front.";

		/// <summary>One running app process and its line.</summary>
		class CKind
		{
			public CHostApp m_App;
			public Process m_Prozess;
			public int m_Offen;
		}

		readonly string m_GeraetOrdner;
		readonly Dictionary<CHostApp, CKind> m_Laufend = new Dictionary<CHostApp, CKind>();
		readonly Dictionary<int, (CKind Absender, string ID)> m_Anfragen = new Dictionary<int, (CKind, string)>();
		readonly object m_Lock = new object();
		int m_NaechsteAnfrage;
		CHostApp m_Vorne;

		CTelefon(string GeraetOrdner)
		{
			m_GeraetOrdner = Directory.CreateDirectory(GeraetOrdner).FullName;
		}

		/// <summary>StartApp (may be null): the app started from the launcher before the first command.</summary>
		public static int Main(string GeraetOrdner, string StartApp = null)
		{
			var T = new CTelefon(GeraetOrdner);
			Console.WriteLine("phone stand-in; device folder " + T.m_GeraetOrdner + "; installed: " + string.Join(", ", CInstallierteApps.Alle().Select(a => a.m_Name)) + " (help)");
			if (StartApp != null)
			{
				lock (T.m_Lock)
					T.Befehl("start " + StartApp);
				T.WartenBisFertig();
			}
			while (true)
			{
				Console.Write((T.m_Vorne?.m_Name ?? "home") + "> ");
				string Zeile = Console.ReadLine();
				bool Weiter;
				lock (T.m_Lock)
					Weiter = Zeile != null && T.Befehl(Zeile.Trim());
				if (!Weiter)
					break;
				T.WartenBisFertig();
			}
			T.AllesBeenden();
			return 0;
		}

		/// <summary>False ends the phone.</summary>
		bool Befehl(string Zeile)
		{
			if (Console.IsInputRedirected)
				Console.WriteLine(Zeile);
			string[] Teile = Zeile.Split(' ', 2, StringSplitOptions.TrimEntries);
			string Rest = Teile.Length > 1 ? Teile[1] : "";
			switch (Teile[0].ToLowerInvariant())
			{
				case "":
					return true;
				case "quit":
					return false;
				case "help":
					Console.WriteLine(Hilfe);
					Console.WriteLine(CBefehle.Hilfe);
					return true;
				case "apps":
					foreach (CHostApp A in CInstallierteApps.Alle())
						Console.WriteLine($"  {A.m_Name} ({A.m_Paket}) {(m_Laufend.ContainsKey(A) ? "running" : "")}{(A == m_Vorne ? ", in front" : "")}");
					return true;
				case "start":
					CHostApp App = CInstallierteApps.Finde(Rest);
					if (App == null)
						Console.WriteLine("not installed: " + Rest);
					else
						Zustellen(new CHostNachricht { Art = "intent", Action = "android.intent.action.MAIN", Ziel = App.m_Name, Extras = { ["category"] = "android.intent.category.LAUNCHER" } }, null);
					return true;
				case "home":
					InDenHintergrund();
					return true;
				case "call":
					if (Rest.Length == 0)
					{
						Console.WriteLine("usage: call NUMBER");
						return true;
					}
					CGeraetProvider.AnrufEintragen(m_GeraetOrdner, Rest);
					Zustellen(new CHostNachricht
					{
						Art = "broadcast",
						Action = "android.intent.action.PHONE_STATE",
						Extras = { ["state"] = "RINGING", ["incoming_number"] = Rest }
					}, null);
					return true;
				case "work" when Rest.Length > 0:
					CHostApp Arbeit = CInstallierteApps.Finde(Rest);
					if (Arbeit == null || !m_Laufend.TryGetValue(Arbeit, out CKind Laeuft))
						Console.WriteLine("not running: " + Rest);
					else
						Senden(Laeuft, "work");
					return true;
				case "widget":
					if (!System.Text.RegularExpressions.Regex.IsMatch(Rest, @"^(update)?$|^tap \S.* \d+$"))
					{
						Console.WriteLine("usage: widget [update | tap NAME N]");
						return true;
					}
					List<CHostApp> MitWidget = CInstallierteApps.Alle().Where(a => a.m_Widget != null).ToList();
					if (MitWidget.Count == 0)
						Console.WriteLine("(no installed app has a widget)");
					foreach (CHostApp A in MitWidget)
						Zustellen(new CHostNachricht { Art = "widget", Ziel = A.m_Name, Extras = { ["befehl"] = Rest } }, null);
					return true;
			}
			if (m_Vorne == null || !m_Laufend.TryGetValue(m_Vorne, out CKind Kind))
				Console.WriteLine("home screen: start an app first (apps, start APP, help)");
			else
				Senden(Kind, Zeile);
			return true;
		}

		void InDenHintergrund()
		{
			if (m_Vorne != null && m_Laufend.TryGetValue(m_Vorne, out CKind K))
				Senden(K, "@@hintergrund");
			m_Vorne = null;
		}

		/// <summary>
		/// Routes an intent or broadcast: an intent goes to its target app, which comes to the front;
		/// a broadcast to its target, or to every installed app whose receivers listen to the action.
		/// The app's process is started when it does not run, as Android does.
		/// </summary>
		void Zustellen(CHostNachricht N, CKind Absender)
		{
			N.Absender ??= Absender?.m_App.m_Name;
			List<CHostApp> Ziele = CInstallierteApps.FuerNachricht(N);
			if (Ziele.Count == 0)
			{
				Ausgabe(null, $"(no app for {N})");
				return;
			}
			foreach (CHostApp Ziel in Ziele)
			{
				CKind K = Prozess(Ziel);
				if (K == null)
					continue;
				if (N.Art == "intent" && m_Vorne != Ziel)
				{
					InDenHintergrund();
					m_Vorne = Ziel;
				}
				Senden(K, "@@nachricht " + N.AlsJson());
			}
		}

		/// <summary>The app's process; started when it does not run yet.</summary>
		CKind Prozess(CHostApp App)
		{
			lock (m_Lock)
				if (m_Laufend.TryGetValue(App, out CKind Vorhanden))
					return Vorhanden;
			var Start = new ProcessStartInfo(Environment.ProcessPath)
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
				StandardInputEncoding = new UTF8Encoding(false),
				StandardOutputEncoding = new UTF8Encoding(false),
			};
			// Run through "dotnet Host.dll": the child needs the entry assembly as its first argument.
			if (Path.GetFileNameWithoutExtension(Environment.ProcessPath) == "dotnet")
				Start.ArgumentList.Add(Assembly.GetEntryAssembly().Location);
			Start.ArgumentList.Add("--app");
			Start.ArgumentList.Add(App.m_Name);
			Start.ArgumentList.Add("--geraet");
			Start.ArgumentList.Add(m_GeraetOrdner);
			var K = new CKind { m_App = App, m_Prozess = Process.Start(Start) };
			K.m_Prozess.StandardInput.AutoFlush = true;
			lock (m_Lock)
				m_Laufend[App] = K;
			new Thread(() => Lesen(K)) { IsBackground = true, Name = "line from " + App.m_Name }.Start();
			return K;
		}

		void Senden(CKind K, string Zeile)
		{
			if (!Zeile.StartsWith("@@antwort "))
				lock (m_Lock)
					K.m_Offen++;
			try
			{
				K.m_Prozess.StandardInput.WriteLine(Zeile);
			}
			catch (IOException)
			{
				lock (m_Lock)
					K.m_Offen = 0;
			}
		}

		/// <summary>The lines of one app process: screen text, and the protocol lines (see CKanal).</summary>
		void Lesen(CKind K)
		{
			string Zeile;
			while ((Zeile = K.m_Prozess.StandardOutput.ReadLine()) != null)
			{
				if (Zeile == "@@fertig")
				{
					lock (m_Lock)
					{
						if (K.m_Offen > 0)
							K.m_Offen--;
						Monitor.PulseAll(m_Lock);
					}
				}
				else if (Zeile == "@@beendet")
				{
					lock (m_Lock)
						if (m_Vorne == K.m_App)
							m_Vorne = null;
				}
				else if (Zeile.StartsWith("@@nachricht "))
					lock (m_Lock)
						Zustellen(CHostNachricht.AusJson(Zeile.Substring(12)), K);
				else if (Zeile.StartsWith("@@anfrage "))
				{
					string[] Teile = Zeile.Substring(10).Split(' ', 2);
					CHostNachricht N = CHostNachricht.AusJson(Teile[1]);
					CHostApp Ziel = CInstallierteApps.FuerNachricht(N).FirstOrDefault();
					CKind ZK = Ziel == null ? null : Prozess(Ziel);
					if (ZK == null)
						Senden(K, "@@antwort " + Teile[0] + " null");
					else
						lock (m_Lock)
						{
							int ID = ++m_NaechsteAnfrage;
							m_Anfragen[ID] = (K, Teile[0]);
							Senden(ZK, "@@anfrage " + ID + " " + N.AlsJson());
						}
				}
				else if (Zeile.StartsWith("@@antwort "))
				{
					string[] Teile = Zeile.Substring(10).Split(' ', 2);
					(CKind Absender, string ID) Wer;
					lock (m_Lock)
					{
						if (!m_Anfragen.Remove(int.Parse(Teile[0]), out Wer))
							continue;
					}
					Senden(Wer.Absender, "@@antwort " + Wer.ID + " " + Teile[1]);
				}
				else
					Ausgabe(K.m_App, Zeile);
			}
			K.m_Prozess.WaitForExit();
			lock (m_Lock)
			{
				m_Laufend.Remove(K.m_App);
				K.m_Offen = 0;
				if (m_Vorne == K.m_App)
					m_Vorne = null;
				Monitor.PulseAll(m_Lock);
			}
			Ausgabe(null, $"({K.m_App.m_Name} process ended, exit code {K.m_Prozess.ExitCode})");
		}

		void Ausgabe(CHostApp Von, string Zeile)
		{
			lock (Console.Out)
				Console.WriteLine(Von == null || Von == m_Vorne ? Zeile : $"[{Von.m_Name}] {Zeile}");
		}

		/// <summary>Waits until every app process has handled what it was sent (and what that caused).</summary>
		void WartenBisFertig()
		{
			DateTime Ende = DateTime.UtcNow.AddSeconds(90);
			lock (m_Lock)
				while (m_Laufend.Values.Any(k => k.m_Offen > 0))
				{
					TimeSpan Rest = Ende - DateTime.UtcNow;
					if (Rest <= TimeSpan.Zero)
					{
						Console.WriteLine("(the app is still busy; its output follows when it comes)");
						return;
					}
					Monitor.Wait(m_Lock, Rest);
				}
		}

		void AllesBeenden()
		{
			List<CKind> Alle;
			lock (m_Lock)
				Alle = m_Laufend.Values.ToList();
			foreach (CKind K in Alle)
			{
				K.m_Prozess.StandardInput.Close();
				if (!K.m_Prozess.WaitForExit(5000))
					K.m_Prozess.Kill();
			}
		}
	}
}
